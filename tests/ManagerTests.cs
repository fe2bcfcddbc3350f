/*
 * Exercises the shared managers, each on a fresh Game. It covers DataManager's coin ledger,
 * GoldHandle's short form for large sums, ToolsManager's timed callbacks, UIManager's digit images
 * and MainManager's per-frame callback registry. Each fact disposes its Game with using, so every
 * fact starts from its own instance.
 */
using System;
using proHappyBlockCut;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The helpers the jobs rest on: coins, delays, digit images and the event registry.</summary>
public class ManagerTests
{
    [Fact]
    public void ASpendTheCoinsCannotCoverIsRefusedAndLargeSumsShortenToKAndM()
    {
        using var game = new Game();
        Assert.True(DataManager.Instance.IncomeExpensesMoney(50));
        // 50 coins cannot cover a spend of 51, so the call returns false and the saved balance
        // stays at 50, as the next assert checks.
        Assert.False(DataManager.Instance.IncomeExpensesMoney(-51));
        Assert.Equal(50, PlayerPrefs.GetInt("MyMoney"));
        Assert.True(DataManager.Instance.IncomeExpensesMoney(-50));
        // A spend of exactly the whole balance is allowed, and the HUD coin text drops to "0".
        Assert.Equal("0", game.Text("PanelGame(Clone)/panel/Gemstone/Text"));
        Assert.False(DataManager.Instance.IncomeExpensesParameter1(-1));

        var gold = new GoldHandle();
        Assert.Equal("1000", gold.CountStringGold(1000));
        // 1999 shows as "1.9K", so the fraction is cut off rather than rounded, while 1000 itself
        // still prints in full.
        Assert.Equal("1.9K", gold.CountStringGold(1999));
        Assert.Equal("499.9K", gold.CountStringGold(499999));
        // The unit switches to M at 500000, so 499999 is the largest value still shown in K.
        Assert.Equal("0.5M", gold.CountStringGold(500000));
        Assert.Equal("1.2M", gold.CountStringGold(1234567));
    }

    [Fact]
    public void ADelayFiresOnceWhenItsTimeIsUpUnlessRemoved()
    {
        using var game = new Game();
        int fired = 0, removed = 0;
        ToolsManager.Instance.DelayCall(0.5f, () => fired++);
        var cancelled = ToolsManager.Instance.DelayCall(0.5f, () => removed++);
        game.Run("wait 0.3");
        // At 0.3 s neither delay has fired, so removing the second one here means only the first
        // runs once the 0.5 s mark passes.
        ToolsManager.Instance.RemoveDelay(cancelled);
        Assert.Equal(0, fired);
        game.Run("wait 0.3", "wait 1");
        Assert.Equal(1, fired);
        Assert.Equal(0, removed);
    }

    [Fact]
    public void MoreDigitsThanImagesChangeNothingAndAreLogged()
    {
        using var game = new Game();
        var level = game.Find("PanelGame(Clone)/panel/Level").transform;
        // The Level node has fewer digit images than the four digits of 1234, so no image changes:
        // child 1 stays hidden and child 2 keeps the "1" of level 0.
        UIManager.Instance.ShowPictrueNum(level, 1234);
        Assert.False(level.GetChild(1).gameObject.activeSelf);
        Assert.Equal("1", level.GetChild(2).GetComponent<RawImage>().texture.name);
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
        // Registering the same delegate twice does not double its calls, and after unregistering
        // the count stays at 3 through another 0.05 s.
        Assert.Equal(3, calls);
        MainManager.Instance.UnregisterUpdate(count);
        game.Run("wait 0.05");
        Assert.Equal(3, calls);
    }
}
