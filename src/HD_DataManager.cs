/*
 * Keeps the player's event progress (task counts, withdraw steps, sign and load dates) in an
 * HD_JsonData object, persisted as JSON under Application.persistentDataPath. Init builds the path
 * before loading or creating the file. Task and withdraw methods change data against the fixed
 * target arrays here and then write the whole object back. The date helpers take today's yyyyMMdd
 * integer from welvabex.GameSign unless it returns -1, and otherwise from the local clock.
 */
using LitJson;

using System;

using System.IO;


using UnityEngine;



public class HD_DataManager : Singleton<HD_DataManager>

{

    /// <summary>
    /// Target count per task, indexed by task id; data.taskSld and data.taskType must hold at least
    /// these 13 entries.
    /// </summary>
    public int[] taskArray = new int[13] {5,5,5,3,5,1,5,1,1,1,1,1,1 };



    public HD_JsonData data;   //用于json解析的数据



    /// <summary>
    /// Targets for the four withdraw steps, parallel to withdrawTips and data.requirements;
    /// req_Index wraps after index 3.
    /// </summary>
    public int[] withdrawTargets = new int[] { 30, 2, 50, 50 };



    public string [] withdrawTips = new string[] {"领取30次在线红包","签到两天","寻宝50次","摇奖参与50次"};







    string defaultJsonPath;

    public int closeHD;

    protected override void Init()

    {

        defaultJsonPath = Application.persistentDataPath + "/HD_Data.json";

        Debug.Log(defaultJsonPath);

        data = ReadJsonData();

    }

    protected override void UnInit()

    {

    }

    public void SaveByJson()

    {

        string jsonStr = JsonMapper.ToJson(this.data);



        StreamWriter sw = new StreamWriter(defaultJsonPath);

        sw.Write(jsonStr);

        sw.Close();

    }



    public HD_JsonData ReadJsonData()

    {

        if (File.Exists(defaultJsonPath))

        {

            StreamReader sr = new StreamReader(defaultJsonPath);

            string jsonStr = sr.ReadToEnd();

            sr.Close();



            return JsonMapper.ToObject<HD_JsonData>(jsonStr);

        }

        else

        {

            // On first run the default object is written out at once so the file exists; the
            // caller gets a separate new default instance.
            data = new HD_JsonData();

            SaveByJson();

            return new HD_JsonData();

        }

    }

    /// <summary>

    /// 判断时间戳是不是当天

    /// </summary>

    /// <param name="time"></param>

    /// <returns></returns>

    public bool JudgeTime(int time)

    {

        int tempTime = 0;

        if (welvabex.GameSign.getCurrentDate() != -1)

        {

            tempTime = welvabex.GameSign.getCurrentDate();

        }

        else

        {

            tempTime = int.Parse(DateTime.Now.ToString("yyyyMMdd"));

        }

        if (tempTime!=time)

        {

            return false;

        }

        return true;

    }

    /// <summary>

    /// 获取当天的时间戳

    /// </summary>

    /// <returns></returns>

    public int GegTaday()

    {

        int tempTime = 0;

        if (welvabex.GameSign.getCurrentDate() != -1)

        {

            tempTime = welvabex.GameSign.getCurrentDate();

        }

        else

        {

            tempTime = int.Parse(DateTime.Now.ToString("yyyyMMdd"));

        }

        return tempTime;

    }



    /// <summary>

    /// 返回距离签到上一次的天数

    /// </summary>

    /// <returns></returns>

    public int GetIntervalDay()

    {

        int tempTime = 0;



        if (welvabex.GameSign.getCurrentDate() != -1)

        {

            tempTime = welvabex.GameSign.getCurrentDate();

        }

        else

        {

            tempTime = int.Parse(DateTime.Now.ToString("yyyyMMdd"));

        }



        // GameSign.getIntervalDay computes the day count from the stored last sign date and today,
        // both as yyyyMMdd values.
        return welvabex.GameSign.getIntervalDay(data.lastSignDate, tempTime);

    }

    /// <summary>

    /// 监测任务状态

    /// </summary>

    public void UpdataTaskType()

    {

        for (int i = 0; i < taskArray.Length; i++)

        {

            // A task in state 2 keeps it, and the others are recomputed from progress. For
            // example, task 3 with target 3 becomes 1 only once taskSld[3] reaches 3.
            if (data.taskType[i]!=2)//等于2的时候不修改为可领取

            {

                if (data.taskSld[i] >= taskArray[i])

                {

                    data.taskType[i] = 1;//可领取

                }

                else

                {

                    data.taskType[i] = 0;//未完成

                }

            }

        }

    }

    /// <summary>

    /// 更新时间标记

    /// </summary>

    /// <param name="index"></param>

    public void UpdateTime(int index)

    {

        int tempTime = 0;

        if (welvabex.GameSign.getCurrentDate() != -1)

        {

            tempTime = welvabex.GameSign.getCurrentDate();

        }

        else

        {

            tempTime = int.Parse(DateTime.Now.ToString("yyyyMMdd"));

        }

        // Only index 1 records a date (dayLoadDate); every other index just saves.
        switch (index)

        {

            case 1:

                data.dayLoadDate = tempTime;

                break;

            case 0:

                break;

            case 2:

                break;

            default:

                break;

        }

        SaveByJson();

    }



    /// <summary>

    /// 更新任务进度

    /// </summary>

    /// <param name="id"></param>

    /// <returns>更新是否成功</returns>

    public bool UpdateTask(int id)

    {

        // Progress stops at the target, so a call on a finished task returns false and saves
        // nothing.
        if (data.taskSld[id] < taskArray[id])

        {

            data.taskSld[id]++;

            SaveByJson();

            UpdataTaskType();

            return true;

        }

        return false;

    }

    /// <summary>

    /// 等级红包

    /// </summary>

    /// <param name="index"></param>

    public void AddWithdrawReq(int index)

    {

        // Only the active step counts. Example: with req_Index 1, requirements[1] at 1 and target
        // 2, the count goes to 2, req_Index moves to 2 and requirements[2] restarts at 0; after
        // step 3 it wraps to 0.
        if (index == data.req_Index&&data.requirements[index]<withdrawTargets[index])

        {

            data.requirements[index]++;

            if (data.requirements[index]>= withdrawTargets[index])

            {

                data.req_Index++;

                if (data.req_Index>3)

                {

                    data.req_Index = 0;

                }

                data.requirements[data.req_Index] = 0;

            }

        }

        SaveByJson();

    }





    /// <summary>

    /// 签到红包

    /// </summary>

    public void AddWithdrawInfo()

    {

        //如果没有领取过红包则从第一个依次添加签到次数

        for (int i = 0; i < data.requirements.Length; i++)

        {

            // Increments only the first step still below its target and then returns, so one call
            // adds one count at most. Reaching the target clears the next step's count, wrapping
            // from the last step to the first.
            if (data.requirements[i]<withdrawTargets[i])

            {

                data.requirements[i]++;

              

                if (data.requirements[i]== withdrawTargets[i]) {

                  

                    if (i + 1 < data.requirements.Length)

                    {

                        data.requirements[i + 1] = 0;

                    }

                    else

                    {

                        data.requirements[0] = 0;

                    }

                }

                SaveByJson();

                return;

            }

        }

    }

}
