/*
 * These tests drive the event panels through clicks and waits. They also set fields of the shared
 * HD_DataManager data directly to build a starting state, then read the data, panel texts and the
 * saved JSON back. Private methods of the treasure hunt panel are reached by reflection to check
 * the angle-to-roll table and each cell's award without rolling. The restart test reopens the same
 * DataPath to check what was persisted.
 */
using System.Collections.Generic;
using System.Reflection;
using proHappyBlockCut;
using UnityEngine;
using Xunit;

/// <summary>Jobs 13 to 16: sign-in, treasure hunt, lottery, the reward popup and cash-out.</summary>
public class EventTests
{
    /// <summary>
    /// This is the live data object of the HD_DataManager singleton. Tests write its fields to skip
    /// setup, so each change is seen by the panels at once.
    /// </summary>
    static HD_JsonData Data => HD_DataManager.Instance.data;

    /// <summary>
    /// A path counts as active when Find gives an object for it.
    /// </summary>
    static bool Active(Game game, string path) => game.Find(path) != null;

    [Fact]
    public void SigningInOnceADayMarksTheGridAndGivesTheSignInRedPacket()
    {
        using var game = new Game();
        game.Run("click btnSign");
        Assert.False(Active(game, "day0/imgGot"));
        // Signing marks only day 0, hides the sign button and stores today's date. The reward
        // popup opens only after the 0.6 second wait.
        game.Run("click PanelSign_HD(Clone)/Panel/btnSign");
        Assert.True(Active(game, "day0/imgGot"));
        Assert.False(Active(game, "day1/imgGot"));
        Assert.False(Active(game, "Panel/btnSign"));
        Assert.Equal(HD_DataManager.Instance.GegTaday(), Data.lastSignDate);
        Assert.False(Active(game, "Panel_HD(Clone)"));
        game.Run("wait 0.6");
        Assert.True(Active(game, "Panel_HD(Clone)/Panel/Types/Type5"));
        // Claiming the sign-in reward adds one hunt roll. Reopening the panel on the same day
        // still shows day 0 as signed and no sign button.
        game.Run("click btnLing", "click PanelSign_HD(Clone)/Panel/btnClose", "click btnSign");
        Assert.Equal(1, Data.xunBaoCount);
        Assert.False(Active(game, "Panel/btnSign"));
        Assert.True(Active(game, "day0/imgGot"));
    }

    [Fact]
    public void ARollWalksTheMarkerAndGivesTheCellsAwardAndTheBoardLeadsOn()
    {
        using var game = new Game();
        // With no rolls left, the roll button closes the hunt panel and opens the cash-out tip
        // instead.
        game.Run("click btnXunBao", "click PanelXunBao_HD(Clone)/Panel/btnXunBao");
        Assert.False(Active(game, "PanelXunBao_HD(Clone)"));
        Assert.True(Active(game, "PanelWithdrawTip_HD(Clone)"));
        game.Run("click PanelWithdrawTip_HD(Clone)/Panel/btnClose");

        Data.xunBaoCount = 1;
        Data.xunBaoIndex = 12;
        // This sets one roll with the marker on cell 12. Clicking a cell only shows its tip.
        game.Run("click btnXunBao", "click grids/cell3");
        Assert.Equal("前进2格", game.Text("UIPool/Tip(Clone)/Text"));
        // During the roll the dice show, the count label drops to 0, and the back button does not
        // close the panel.
        game.Run("click PanelXunBao_HD(Clone)/Panel/btnXunBao", "wait 0.5");
        Assert.True(Active(game, "Panel/shaizi"));
        Assert.Equal("0", game.Find("Panel/btnXunBao").transform.Find("img/txtCount").GetComponent<UnityEngine.UI.Text>().text);
        game.Run("click PanelXunBao_HD(Clone)/Panel/btnBack");
        Assert.True(Active(game, "PanelXunBao_HD(Clone)"));
        // Seven seconds covers the walk and any forward move. The marker ends on 18, the
        // first-claim flag is set, and the roll count is already saved as 0 in HD_Data.json.
        game.Run("wait 7");
        Assert.Equal(18, Data.xunBaoIndex);
        Assert.True(Data.isFirestLing);
        Assert.Contains("\"xunBaoCount\":0", System.IO.File.ReadAllText(game.DataPath + "/HD_Data.json"));
        Assert.True(Active(game, "Panel_HD(Clone)/Panel/Types/Type3"));
        Assert.Equal("5", game.Text("Panel_HD(Clone)/Panel/txtValue"));
        game.Run("click btnLing");
        Assert.Equal(5, Data.money_xunbao);

        // The cash-out panel shows the claimed 5 and the current step's progress 1/30.
        game.Run("click imgTXBg/btnWithdraw");
        Assert.Equal("¥5", game.Text("PanelWithdraw_HD(Clone)/Panel/txtMoney"));
        Assert.Equal("领取30次在线红包", game.Text("PanelWithdraw_HD(Clone)/Panel/txtTip"));
        Assert.Equal("1/30", game.Text("PanelWithdraw_HD(Clone)/Panel/txtProgress"));
        game.Run("click PanelWithdraw_HD(Clone)/Panel/btnClose", "click PanelXunBao_HD(Clone)/Panel/btnBack");
        Assert.False(Active(game, "PanelXunBao_HD(Clone)"));
        // Back on the main screen with no rolls, the roll button again leads to the cash-out tip.
        game.Run("click btnXunBao", "click PanelXunBao_HD(Clone)/Panel/btnXunBao");
        Assert.True(Active(game, "PanelWithdrawTip_HD(Clone)"));
    }

    /// <summary>
    /// This finds a private instance method by name and invokes it, so the test can call the
    /// panel's handlers directly.
    /// </summary>
    static object Call(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);

    [Fact]
    public void TheWheelAngleGivesTheRollAndEachCellTypeGivesItsAward()
    {
        using var game = new Game();
        var hunt = UIManager.Instance.ShowPanel<PanelXunBao_HD>();
        // Each 60-degree band of wheel angle maps to one roll. 0 to -30 gives 1, -31 to -90 gives
        // 2, and so on up to -271 to -330, which gives 6. From -331 to -360 the result wraps back
        // to 1.
        var rolls = new Dictionary<int, int> { [0] = 1, [-30] = 1, [-31] = 2, [-90] = 2, [-91] = 3, [-150] = 3, [-151] = 4, [-210] = 4, [-211] = 5, [-270] = 5, [-271] = 6, [-330] = 6, [-331] = 1, [-360] = 1 };
        foreach (var pair in rolls) Assert.Equal(pair.Value, Call(hunt, "__GetNumByAngle", pair.Key));

        // This moves the marker without walking and awards that cell.
        void AwardAt(int cell) { Data.xunBaoIndex = cell; Call(hunt, "__GetAward"); }
        // Cell 6 opens no popup. Cell 7 adds a lottery count and shows Panel_GetInfo. Cell 15 adds
        // a hunt roll. Cell 1 offers a type 2 reward of 10 to 30.
        AwardAt(6);
        Assert.False(Active(game, "Panel_HD(Clone)"));
        AwardAt(7);
        Assert.Equal(2, Data.yaoJiangCount);
        Assert.True(Active(game, "Panel_GetInfo"));
        AwardAt(15);
        Assert.Equal(2, Data.xunBaoCount);
        AwardAt(1);
        Assert.InRange(int.Parse(game.Text("Panel_HD(Clone)/Panel/txtValue")), 10, 30);
        Assert.True(Active(game, "Types/Type2"));
        // On cell 18 the award depends on money_xunbao. At 29 it offers a value from 50 to 100. At
        // 26 it offers a type 3 cash reward of 2.
        Data.money_xunbao = 29;
        AwardAt(18);
        Assert.InRange(int.Parse(game.Text("Panel_HD(Clone)/Panel/txtValue")), 50, 100);
        Data.money_xunbao = 26;
        AwardAt(18);
        Assert.True(Active(game, "Types/Type3"));
        Assert.Equal("2", game.Text("Panel_HD(Clone)/Panel/txtValue"));
        // Cell 9 moves the marker on to 10 within 2 seconds and adds one roll.
        AwardAt(9);
        game.Run("wait 2");
        Assert.Equal(10, Data.xunBaoIndex);
        Assert.Equal(3, Data.xunBaoCount);
        // Cell 2's info panel sends the player from the hunt straight to the lottery.
        AwardAt(2);
        game.Run("click imgGetInfo/btnYaoJiang");
        Assert.False(Active(game, "PanelXunBao_HD(Clone)"));
        Assert.True(Active(game, "PanelYaoJiang_HD(Clone)"));
    }

    [Fact]
    public void PickedNumbersAreDrawnAndTheResultCanBeClaimedOrDoubled()
    {
        using var game = new Game();
        // With no lottery count, picking a number opens the add-count panel instead.
        game.Run("click btnYaoJiang", "click num1");
        Assert.True(Active(game, "Panel_AddCount"));
        // Picks 1, 2 and 3 are made and 2 is unpicked, which leaves one count.
        game.Run("click btnAddCount_2", "click num1", "click num2", "click num3", "click num2");
        Assert.Equal(1, Data.yaoJiangCount);
        game.Run("click btnYaoGan");
        Assert.True(Active(game, "Panel_Anim"));
        // Closing during the draw is refused with a tip, and the panel stays open.
        game.Run("click PanelYaoJiang_HD(Clone)/Panel/btnClose");
        Assert.True(Active(game, "PanelYaoJiang_HD(Clone)"));
        Assert.Equal("正在进行中", game.Text("UIPool/Tip(Clone)/Text"));
        // The result panel appears between 6.9 and 7.1 seconds after the pull, listing the picks
        // left (1 and 3).
        game.Run("wait 6.9");
        Assert.False(Active(game, "Panel_Jiang"));
        game.Run("wait 0.2");
        Assert.Equal("1,3", game.Text("Panel_Jiang/imgBg/txtMyNum"));
        int coupons = int.Parse(game.Text("txtHD"));
        // The doubled claim credits twice the shown coupons and clears every pick.
        game.Run("click btnADLing");
        Assert.Equal(coupons * 2, Data.moneyQuan);
        Assert.False(Active(game, "num1/imgChoose"));
        game.Run("click btnTip");
        Assert.True(Active(game, "Panel_Tip"));
        game.Run("click btnCloseTip", "click PanelYaoJiang_HD(Clone)/Panel/btnClose");
        Assert.False(Active(game, "PanelYaoJiang_HD(Clone)"));
        Assert.Equal(1, Data.yaoJiangCount);
    }

    [Fact]
    public void AtMostFivePicksEveryUnclaimedPickIsRefundedAndASecondPullKeepsTheDraw()
    {
        using var game = new Game();
        Data.yaoJiangCount = 7;
        game.Run("click btnYaoJiang", "click btnYaoGan");
        Assert.Equal("请先选择号码", game.Text("UIPool/Tip(Clone)/Text"));
        // Starting from 7 counts, each of five picks costs one, leaving 2. The sixth pick is
        // refused with a logged tip, and unpicking 5 refunds one.
        for (int i = 1; i <= 6; i++) game.Run("click num" + i);
        Assert.False(Active(game, "num6/imgChoose"));
        Assert.Equal(2, Data.yaoJiangCount);
        Assert.Contains("每次最多选择五个数字", game.Log());
        game.Run("click num5");
        Assert.Equal(3, Data.yaoJiangCount);
        // Closing refunds every pick not yet drawn, bringing the count back to 7.
        game.Run("click PanelYaoJiang_HD(Clone)/Panel/btnClose");
        Assert.Equal(7, Data.yaoJiangCount);
        // A second pull one second into the draw does not restart it, so the result is ready at
        // 7.1 seconds. With picks 1 to 5, a drawn number counts as a match when it is 5 or below.
        game.Run("click btnYaoJiang", "click num1", "click num2", "click num3", "click num4", "click num5", "click btnYaoGan", "wait 1", "click btnYaoGan", "wait 6.1");
        int matches = 0;
        for (int i = 1; i <= 3; i++) if (int.Parse(game.Text("txtAward_" + i)) <= 5) matches++;
        Assert.Equal(matches.ToString(), game.Text("txtAwardCount"));
    }

    [Fact]
    public void ClaimingARewardCreditsItAndTheEventDataSurviveARestart()
    {
        string path;
        using (var game = new Game())
        {
            path = game.DataPath;
            var popup = UIManager.Instance.ShowPanel<Panel_HD>();
            popup.ChooseHDType(1);
            game.Run("click btnLing");
            Assert.Equal(1, Data.yaoJiangCount);
            Assert.Equal(1, Data.requirements[0]);
            UIManager.Instance.ShowPanel<Panel_HD>().ChooseHDType(2, 40);
            game.Run("click Panel_HD(Clone)/Panel/btnClose");
            Assert.Equal(0, Data.moneyQuan);
            UIManager.Instance.ShowPanel<Panel_HD>().ChooseHDType(2, 40);
            game.Run("click btnLing");
            UIManager.Instance.ShowPanel<Panel_HD>().ChooseHDType(3, 2);
            game.Run("click btnLing");
            DataManager.Instance.IncomeExpensesMoney(70);
        }
        using (var game = new Game(dataPath: path))
        {
            Assert.Equal(40, Data.moneyQuan);
            Assert.Equal(2, Data.money_xunbao);
            // The requirement for step 0 counted the three claims only, not the popup that was
            // closed.
            Assert.Equal(3, Data.requirements[0]);
            Assert.Equal("70", game.Text("PanelGame(Clone)/panel/Gemstone/Text"));
        }
    }

    [Fact]
    public void TaskProgressStopsAtItsTargetAndItsStateFollows()
    {
        using var game = new Game();
        var manager = HD_DataManager.Instance;
        // UpdateTask(3) reports progress three times, then refuses at the target of 3 and sets
        // that task's state to 1. Task 0 stays at 0.
        for (int i = 0; i < 3; i++) Assert.True(manager.UpdateTask(3));
        Assert.False(manager.UpdateTask(3));
        Assert.Equal(3, Data.taskSld[3]);
        Assert.Equal(1, Data.taskType[3]);
        Assert.Equal(0, Data.taskType[0]);
        // When UpdataTaskType runs on a task already at state 2, the state stays 2 even with
        // progress reset.
        Data.taskType[3] = 2;
        Data.taskSld[3] = 0;
        manager.UpdataTaskType();
        Assert.Equal(2, Data.taskType[3]);
    }

    [Fact]
    public void CashOutStepsCountOnlyTheCurrentStepAndWrapAfterTheLast()
    {
        using var game = new Game();
        var manager = HD_DataManager.Instance;
        // Requirements count only for the current step, so step 1 stays at 0 while req_Index is 0.
        manager.AddWithdrawReq(1);
        Assert.Equal(0, Data.requirements[1]);
        // Step 0 at 29 plus one reaches 30, which moves req_Index to 1 without counting toward
        // step 1.
        Data.requirements[0] = 29;
        manager.AddWithdrawReq(0);
        Assert.Equal(1, Data.req_Index);
        Assert.Equal(0, Data.requirements[1]);
        game.Run("click btnSign", "click PanelSign_HD(Clone)/Panel/btnSign");
        Assert.Equal(1, Data.requirements[1]);
        // Step 3 at 49 plus one completes the last step. req_Index wraps to 0 and step 0's count
        // resets from 7 to 0.
        Data.req_Index = 3;
        Data.requirements[3] = 49;
        Data.requirements[0] = 7;
        manager.AddWithdrawReq(3);
        Assert.Equal(0, Data.req_Index);
        Assert.Equal(0, Data.requirements[0]);
    }
}
