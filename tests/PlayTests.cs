/*
 * Plays levels through swipes and waits on a Game: a fresh Game starts at level 0, and AtLevel
 * opens another level. The facts trace the win, with the finish logged within a second, the win
 * panel by 4 s and a further panel a second later. They also trace the fall that fails a level,
 * with its revive and back-home paths, and the coin and unlock-progress payouts on continue or
 * video. The last fact checks the HUD's digits, coin and key counts. Block returns the first
 * block's world position, so moves are checked against exact coordinates.
 */
using System.Collections.Generic;
using proHappyBlockCut;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 3 to 6: playing a level, failing it, the win panel and the HUD.</summary>
public class PlayTests
{
    /// <summary>Where the first block of the level's Box node stands.</summary>
    static Vector3 Block(Game game, string level) => game.Find(level + "/Box").transform.GetChild(0).position;

    [Fact]
    public void SlidingBothBlocksOntoTheEndPointsCutsTheirBoneAndWins()
    {
        using var game = new Game();
        Assert.NotNull(game.Find("ToRight"));
        game.Run("swipe up", "wait 1");
        // ToRight is gone within a second of the swipe, and the finish event is logged by then.
        Assert.Null(game.Find("ToRight"));
        Assert.Contains("[analytics] finish Level_0", game.Log());
        game.Run("wait 3");
        Assert.Equal("20%", game.Text("PanelWin(Clone)/panel/Progress/Text"));
        // After 4 s the win panel reads 20%, and the HD panel only appears a second later.
        Assert.Null(game.Find("Panel_HD(Clone)"));
        game.Run("wait 1");
        Assert.NotNull(game.Find("Panel_HD(Clone)/Panel/Types/Type0"));
    }

    [Fact]
    public void AGroupOverAnOpenSideFallsAndFailsThenReviveResumesPlay()
    {
        using var game = Game.AtLevel(2);
        game.Run("swipe right", "wait 1");
        // One of the level's two blocks is gone a second after the swipe.
        Assert.Equal(1, game.Find("Lv_2(Clone)/Box").transform.childCount);
        game.Run("wait 2");
        Assert.NotNull(game.Find("PanelGame(Clone)"));
        game.Run("wait 0.5");
        Assert.Null(game.Find("PanelGame(Clone)"));
        // The countdown starts near 10 and reads 9 or 10 just after the fail panel appears.
        Assert.InRange(int.Parse(game.Text("PanelFail(Clone)/panel/txtCountDown")), 9, 10);
        game.Run("click btnRevive");
        Assert.Null(game.Find("PanelFail(Clone)"));
        Assert.NotNull(game.Find("PanelGame(Clone)"));
        Assert.Equal(GameState.Runtime, MainManager.Instance.State);
        game.Run("swipe left", "wait 1");
        // The revived level accepts swipes again: the remaining block slides left to (0, 0, 2).
        Assert.Equal(new Vector3(0, 0, 2), Block(game, "Lv_2(Clone)"));
    }

    [Fact]
    public void TheReviveOfferEndsWithTheCountdownAndBackHomeRestartsTheLevel()
    {
        using var game = Game.AtLevel(2);
        game.Run("swipe right", "wait 13.1");
        Assert.Equal("0", game.Text("PanelFail(Clone)/panel/txtCountDown"));
        // By 13.1 s the countdown reads 0 and the revive button is gone.
        Assert.Null(game.Find("btnRevive"));
        game.Run("click btnBack", "wait 0.1");
        Assert.NotNull(game.Find("PanelMain(Clone)"));
        Assert.Null(game.Find("PanelFail(Clone)"));
        // Going home rebuilds level 2 with both of its blocks.
        Assert.Equal(2, game.Find("Lv_2(Clone)/Box").transform.childCount);
    }

    [Fact]
    public void ContinuingAfterAWinPaysCoinsAndEntersTheNextLevel()
    {
        using var game = new Game();
        game.Run("swipe up", "wait 5", "click btnClose", "click btnContinue", "wait 0.1");
        Assert.Null(game.Find("PanelWin(Clone)"));
        // Continuing pays 100 coins, moves to level 1 and raises UnlockBoxProgress by 20, matching
        // the 20% on the win panel.
        Assert.Equal("100", game.Text("PanelGame(Clone)/panel/Gemstone/Text"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurLevel"));
        Assert.NotNull(game.Find("BoxGroup/Lv_1(Clone)"));
        Assert.Null(game.Find("BoxGroup/Lv_0(Clone)"));
        Assert.Equal(20, PlayerPrefs.GetInt("UnlockBoxProgress"));
    }

    [Fact]
    public void TheVideoPaysTwoHundredMoreAndAFullBarGivesTheFirstBoxNotOwned()
    {
        using (var game = new Game())
        {
            game.Run("swipe up", "wait 5", "click btnClose", "click BtnThree");
            // BtnThree pays 300 coins, 200 more than a plain continue, and still advances the
            // level.
            Assert.Equal(300, PlayerPrefs.GetInt("MyMoney"));
            Assert.Equal(1, PlayerPrefs.GetInt("CurLevel"));
        }
        // At 80 the win adds 20 and fills the bar, which resets to 0 and offers box index 2, the
        // first 0 in "1,1,0,1,0,...". btnGet marks it owned and still pays 100.
        using (var game = Game.AtLevel(0, new Dictionary<string, object> { ["UnlockBoxProgress"] = 80, ["HasBoxType"] = "1,1,0,1,0,0,0,0,0" }))
        {
            game.Run("swipe up", "wait 5", "click btnClose");
            Assert.Null(game.Find("btnContinue"));
            Assert.Equal(0, PlayerPrefs.GetInt("UnlockBoxProgress"));
            Assert.Equal("shop_box2", game.Find("Progress/Front").GetComponent<RawImage>().texture.name);
            game.Run("click btnGet");
            Assert.Equal("1,1,1,1,0,0,0,0,0", PlayerPrefs.GetString("HasBoxType"));
            Assert.Equal(100, PlayerPrefs.GetInt("MyMoney"));
        }
    }

    [Fact]
    public void TheHudShowsTheLevelCoinsAndKeysAndFliesADiamondFromTheCash()
    {
        using var game = Game.AtLevel(1);
        // Level 1 shows as "2" in the n2 image alone, and n1 is hidden for a one-digit number.
        Assert.Equal("2", game.Find("PanelGame(Clone)/panel/Level/n2").GetComponent<RawImage>().texture.name);
        Assert.Null(game.Find("PanelGame(Clone)/panel/Level/n1"));
        game.Run("swipe up", "wait 1");
        // The swipe collects 10 coins and a key, and a diamond flies in from UIPool.
        Assert.Equal("10", game.Text("PanelGame(Clone)/panel/Gemstone/Text"));
        Assert.Equal("1", game.Text("PanelGame(Clone)/panel/Key/Text"));
        Assert.NotNull(game.Find("UIPool/HD_Diamond(Clone)"));
        game.Run("click btnRestart", "wait 0.1");
        // Restart puts the block back at the origin and restores the Cash object.
        Assert.Equal(new Vector3(0, 0, 0), Block(game, "Lv_1(Clone)"));
        Assert.NotNull(game.Find("Lv_1(Clone)/Cash"));
    }
}
