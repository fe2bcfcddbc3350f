using System;
using proHappyBlockCut;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The helpers the jobs rest on: coins, geometry, delays, digit images and the event registry.</summary>
public class ManagerTests
{
    [Fact]
    public void ASpendTheCoinsCannotCoverIsRefusedAndLargeSumsShortenToKAndM()
    {
        using var game = new Game();
        Assert.True(DataManager.Instance.IncomeExpensesMoney(50));
        Assert.False(DataManager.Instance.IncomeExpensesMoney(-51));
        Assert.Equal(50, PlayerPrefs.GetInt("MyMoney"));
        Assert.True(DataManager.Instance.IncomeExpensesMoney(-50));
        Assert.Equal("0", game.Text("PanelGame(Clone)/panel/Gemstone/Text"));
        Assert.False(DataManager.Instance.IncomeExpensesParameter1(-1));

        var gold = new GoldHandle();
        Assert.Equal("1000", gold.CountStringGold(1000));
        Assert.Equal("1.9K", gold.CountStringGold(1999));
        Assert.Equal("499.9K", gold.CountStringGold(499999));
        Assert.Equal("0.5M", gold.CountStringGold(500000));
        Assert.Equal("1.2M", gold.CountStringGold(1234567));
    }

    [Fact]
    public void SegmentsMeetOnlyWithinBothAndParallelOnesNever()
    {
        using var game = new Game();
        var tools = ToolsManager.Instance;
        Assert.Equal(new Vector3(1, 1, 0), tools.GetIntersectionXY(new Vector3(0, 0), new Vector3(2, 2), new Vector3(0, 2), new Vector3(2, 0)));
        Assert.Equal(new Vector3(1, 0, 1), tools.GetIntersectionXZ(new Vector3(0, 5, 0), new Vector3(2, 5, 2), new Vector3(0, 0, 2), new Vector3(2, 0, 0)));
        Assert.Equal(new Vector3(1, 3, 0), tools.GetIntersectionXY(new Vector3(1, 0), new Vector3(1, 4), new Vector3(0, 2), new Vector3(2, 4)));
        Assert.Equal(Vector3.zero, tools.GetIntersectionXY(new Vector3(0, 0), new Vector3(1, 1), new Vector3(3, 0), new Vector3(2, 1)));
        Assert.Equal(Vector3.zero, tools.GetIntersectionXY(new Vector3(0, 0), new Vector3(0, 2), new Vector3(1, 0), new Vector3(1, 2)));
        Assert.Equal(Vector3.zero, tools.GetIntersectionXY(new Vector3(0, 0), new Vector3(1, 1), new Vector3(0, 1), new Vector3(1, 2)));
    }

    [Fact]
    public void ADelayFiresOnceWhenItsTimeIsUpUnlessRemoved()
    {
        using var game = new Game();
        int fired = 0, removed = 0;
        ToolsManager.Instance.DelayCall(0.5f, () => fired++);
        var cancelled = ToolsManager.Instance.DelayCall(0.5f, () => removed++);
        game.Run("wait 0.3");
        ToolsManager.Instance.RemoveDelay(cancelled);
        Assert.Equal(0, fired);
        game.Run("wait 0.3", "wait 1");
        Assert.Equal(1, fired);
        Assert.Equal(0, removed);
    }

    [Fact]
    public void DigitsFillTheImagesFromTheRightAndHideTheSpareOnes()
    {
        using var game = new Game();
        var level = game.Find("PanelGame(Clone)/panel/Level").transform;
        UIManager.Instance.ShowPictrueNum(level, 42);
        Assert.False(level.GetChild(0).gameObject.activeSelf);
        Assert.Equal("4", level.GetChild(1).GetComponent<RawImage>().texture.name);
        Assert.Equal("2", level.GetChild(2).GetComponent<RawImage>().texture.name);
        UIManager.Instance.ShowPictrueNum(level, 1234);
        Assert.Equal("2", level.GetChild(2).GetComponent<RawImage>().texture.name);
        Assert.Contains("位数不够", game.Log());
    }

    [Fact]
    public void ACallbackRegisteredTwiceRunsOnceAFrameAndStopsWhenUnregistered()
    {
        using var game = new Game();
        int calls = 0;
        Action count = () => calls++;
        MainManager.Instance.RegisterUpdate(count);
        MainManager.Instance.RegisterUpdate(count);
        game.Run("wait 0.05");
        Assert.Equal(3, calls);
        MainManager.Instance.UnregisterUpdate(count);
        game.Run("wait 0.05");
        Assert.Equal(3, calls);
    }
}
