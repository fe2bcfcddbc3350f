/*
 * Runs callbacks after a delay in seconds, counted down once per frame. The constructor hooks
 * __Update into MainManager's update calls. DelayCall appends a strDelay record and hands it back,
 * and RemoveDelay takes that record to cancel it before it fires. Each frame __Update subtracts
 * Time.deltaTime from every record, runs the expired callbacks and then removes those records by
 * index. RemoveAtAll drops every pending record at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace proHappyBlockCut
{
    /// <summary>
    /// 延迟频控管理器
    /// </summary>
    public class DelayHandle
    {
        /// <summary>
        /// Pending records in insertion order; an entry is nulled as soon as it fires and is
        /// removed after the pass ends.
        /// </summary>
        private List<strDelay> m_list;
        private List<int> m_listDelete;

        public DelayHandle()
        {
            __Init();
        }

        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }

        public strDelay DelayCall(float time, Action callback)
        {
            return __DelayCall(time, callback);

        }

        public void RemoveDelay(strDelay data)
        {
            __RemoveDelay(data);
        }

        public void ShowDelayLog()
        {
            __ShowDelayLog();
        }

        private void __Init()
        {
            m_list = new List<strDelay>();
            MainManager.Instance.RegisterUpdate(__Update);
        }

        private void __Update()
        {
            for (int i = 0; i < m_list.Count; i++)
            {
                if (m_list[i] != null)
                {
                    // Time.deltaTime is scaled time, so a timeScale of 0 stops the countdown.
                    // Example: DelayCall(0.5f, cb) at 60 frames per second reaches zero after
                    // about 30 frames and fires in that frame.
                    m_list[i].delayTime -= Time.deltaTime;
                    if (m_list[i].delayTime <= 0 && m_list[i].callback != null)
                    {
                        m_list[i].callback();
                        m_list[i] = null;
                        if (m_listDelete == null)
                        {
                            m_listDelete = new List<int>();
                        }
                        m_listDelete.Add(i);
                    }
                }
            }

            if (m_listDelete != null)
            {
                // Indices were collected in ascending order, so removing from the last one back
                // keeps the earlier indices pointing at the right slots.
                for (int i = m_listDelete.Count - 1; i >= 0; i--)
                {
                    m_list.RemoveAt(m_listDelete[i]);
                    if (i == 0)
                    {
                        m_listDelete = null;
                    }
                }
            }

        }

        /// <summary>
        /// 移除全部
        /// </summary>
        private void __RemoveAtAll()
        {
            // Replaces the lists rather than clearing them, so records already handed out are no
            // longer counted down and never fire.
            m_list = new List<strDelay>();
            m_listDelete = new List<int>();
        }

        private strDelay __DelayCall(float time, Action callback)
        {
            if (m_list == null)
            {
                m_list = new List<strDelay>();
            }
            strDelay data = new strDelay();
            // A random number in text form, read only by ShowDelayLog to tell records apart.
            data.name = UnityEngine.Random.Range(0f, 100f).ToString();
            data.delayTime = time;
            data.callback = callback;
            m_list.Add(data);
            return data;
        }

        private void __RemoveDelay(strDelay data)
        {
            // strDelay does not override equality, so the match is by reference to the record
            // DelayCall returned.
            if (m_list != null && data != null && m_list.Contains(data))
            {
                m_list.Remove(data);
            }
        }

        private void __ShowDelayLog()
        {
            if (m_list != null)
            {
                string log = "";
                for (int i = 0; i < m_list.Count; i++)
                {
                    log = log + "   当前索引:" + i + "  前名:" + m_list[i].name + "   时间:" + m_list[i].delayTime;
                }
                Debug.Log("总长度:" + m_list.Count + "延迟日志:" + log);
            }
        }
    }

    public class strDelay
    {
        public string name;
        public float delayTime;
        public Action callback;
    }
}
