/// <summary>
/// The event data saved to HD_Data.json: daily tasks, sign-in, cash-out steps, treasure hunt and
/// lottery.
/// </summary>
public class HD_JsonData
{
    public int[] taskSld = new int[13];    //任务进度
    public int[] taskType = new int[13];   //任务状态 0未完成 1可领取 2已领取
    public int[] requirements = new int[4];//提现条件进度
    public int req_Index;                  //当前提现条件
    public int lastSignDate;               //上次签到日期
    public int signCount;                  //签到天数
    public int dayLoadDate;                //登录日期
    public bool isFirestLing;              //第一次寻宝到终点
    public int xunBaoIndex;                //寻宝位置
    public int xunBaoCount;                //寻宝次数
    public int yaoJiangCount;              //摇奖次数
    public bool isNewYaoJiang = true;      //摇奖新手引导
    public int moneyQuan;                  //现金券
    public double money_xunbao;            //寻宝现金
    public double money_yaojiang;          //摇奖现金
}
