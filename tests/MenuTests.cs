/*
 * Drives the menu screens through scripted clicks on a Game and reads results back from
 * PlayerPrefs keys and from which named objects Find returns. AtHome reaches the main menu by
 * letting a level-2 block fall and pressing the fail panel's back button. From there the facts
 * check the level labels and bar, the shop's equip, buy and random paths, the key-and-box raffle
 * after a win, the settings toggles, the try-out offer and the feedback form. Active counts an
 * object as shown only when Find returns it.
 */
using System.Collections.Generic;
using proHappyBlockCut;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 7 to 12: the main menu, shop, raffle, settings, try-out and feedback.</summary>
public class MenuTests
{
    /// <summary>The way home: a block falls off level 2 and the fail panel's back button is pressed.</summary>
    static Game AtHome(Dictionary<string, object> prefs = null)
    {
        var game = Game.AtLevel(2, prefs);
        // Swiping right at level 2 drops a block off the open side; by 3.5 s PlayTests sees the
        // fail panel in place of the game panel, so btnBack is there to press.
        game.Run("swipe right", "wait 3.5", "click btnBack", "wait 0.1");
        return game;
    }

    static bool Active(Game game, string path) => game.Find(path) != null;

    [Fact]
    public void TheMainMenuShowsTheLevelAndCoinsAndItsButtonsWork()
    {
        using var game = AtHome(new Dictionary<string, object> { ["MyMoney"] = 20 });
        // From level 2 the menu shows level 3 in the third slot, so tip2 marks the current level.
        Assert.Equal("3", game.Text("panel/txtLv2"));
        Assert.True(Active(game, "currentLvtip/tip2"));
        Assert.Equal("20", game.Text("PanelMain(Clone)/panel/txtMoney"));
        game.Run("click btnSetting", "click btnMusic");
        Assert.True(Active(game, "btnMusic/off"));
        Assert.False(game.Find("MainMono/BG").GetComponent<AudioSource>().isPlaying);
        game.Run("click btnByAd");
        // The ad button adds 500 coins, taking 20 to 520; the next Click returning false shows it
        // cannot be pressed a second time.
        Assert.Equal("520", game.Text("PanelMain(Clone)/panel/txtMoney"));
        Assert.False(game.Player.Click("btnByAd"));
        game.Log();
        game.Run("click btnpromo2", "click btnProtocol", "click btnPrivacy", "click btnFeedBack");
        Assert.Contains("[sdk] open promoted app 2", game.Log());
        var promo = game.Find("btnpromo1").GetComponent<Button>();
        var icon = promo.GetComponent<Image>().sprite;
        // With an image path that does not load, the promo button keeps the sprite it already had.
        MainManager.Instance.CheckSDKButtonCoroutine(promo, "missing.png");
        game.Run("wait 0.1");
        Assert.Same(icon, promo.GetComponent<Image>().sprite);
        Assert.True(Active(game, "PanelFeedBack(Clone)"));
        // Closing feedback and pressing start leaves the menu for the game HUD, with the try-out
        // panel shown on top.
        game.Run("click window/btnClose", "click btnStart");
        Assert.False(Active(game, "PanelMain(Clone)"));
        Assert.True(Active(game, "PanelGame(Clone)"));
        Assert.True(Active(game, "PanelTryOut(Clone)"));
    }

    [Fact]
    public void TheLevelLabelsAndBarFollowTheLevelWithinItsGroupOfThree()
    {
        using var game = AtHome();
        var main = UIManager.Instance.GetPanel<PanelMain>();
        // Joins the three slot texts with commas, e.g. "7,8,9".
        string Labels() => game.Text("txtLv0") + "," + game.Text("txtLv1") + "," + game.Text("txtLv2");
        // Each case is (saved level, labels, highlighted slot, bar fill). Levels are grouped in
        // threes, so level 7 is slot 1 of the group 7..9 and fills half the bar, and slot 2 fills
        // all of it (fill = slot / 2).
        var cases = new[] { (0, "1,2,3", 0, 0f), (1, "1,2,3", 1, 0.5f), (6, "7,8,9", 0, 0f), (7, "7,8,9", 1, 0.5f), (8, "7,8,9", 2, 1f) };
        foreach (var (level, labels, tip, fill) in cases)
        {
            PlayerPrefs.SetInt("CurLevel", level);
            main.RefreshLevel();
            Assert.Equal(labels, Labels());
            for (int i = 0; i < 3; i++) Assert.Equal(i == tip, Active(game, "currentLvtip/tip" + i));
            Assert.Equal(fill, game.Find("imgLvSld").GetComponent<Image>().fillAmount);
        }
    }

    [Fact]
    public void TheShopEquipsOwnedItemsOnTheLevelAndSellsLockedOnes()
    {
        using var game = Game.AtLevel(0, new Dictionary<string, object> { ["MyMoney"] = 5000 });
        // The first block is kept so the test can check that skin changes reach blocks already in
        // the level.
        var block = game.Find("Lv_0(Clone)/Box").transform.GetChild(0);
        game.Run("click btnShop", "click Page/Box/item1");
        // Buying box item 1 sets index 1 in the comma list; 5000 coins fall to 3800, shown as
        // "3.8K".
        Assert.Equal("1,1,0,0,0,0,0,0,0", PlayerPrefs.GetString("HasBoxType"));
        Assert.Equal("3.8K", game.Text("PanelShop(Clone)/panel/Gemstone/Text"));
        game.Run("click Page/Box/item0", "wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("CurBoxType"));
        // Clicking owned item 0 equips it: CurBoxType becomes 0 and the block's Model child is
        // replaced by a Box0 clone.
        Assert.Equal("Box0(Clone)", block.Find("Model").GetChild(0).name);
        game.Run("click btnKnife", "click Page/Knife/item2", "click btnTail", "click Page/Tail/item1", "wait 0.1");
        Assert.Equal("Knife2(Clone)", game.Find("Knife0").transform.GetChild(0).name);
        // The knife skin goes under Knife0, and the tail is added as the block's last child.
        Assert.Equal("Tail1(Clone)", block.GetChild(block.childCount - 1).name);
        game.Run("click btnRandom");
        // Split('1').Length - 1 counts the owned tails; three are owned after the click on item1
        // and the random buy, and the spending so far leaves 900 coins.
        Assert.Equal(3, PlayerPrefs.GetString("HasTailType").Split('1').Length - 1);
        Assert.Equal(900, PlayerPrefs.GetInt("MyMoney"));
        game.Run("click PanelShop(Clone)/panel/btnGet");
        // The shop's btnGet pays 500, taking 900 to 1400.
        Assert.Equal(1400, PlayerPrefs.GetInt("MyMoney"));
    }

    [Fact]
    public void NothingIsSoldWhenCoinsAreShortOrEveryItemIsOwned()
    {
        // 1199 coins cannot buy the locked box, and all nine tails are already owned, so neither
        // the item click nor the random buy may spend anything.
        using var game = Game.AtLevel(0, new Dictionary<string, object> { ["MyMoney"] = 1199, ["HasTailType"] = "1,1,1,1,1,1,1,1,1" });
        game.Run("click btnShop", "click Page/Box/item3");
        Assert.Equal("1,0,0,0,0,0,0,0,0", PlayerPrefs.GetString("HasBoxType"));
        Assert.Equal(1199, PlayerPrefs.GetInt("MyMoney"));
        // The refused item keeps its locked mask.
        Assert.True(Active(game, "Page/Box/item3/Mask"));
        game.Run("click btnTail", "click btnRandom");
        Assert.Equal(1199, PlayerPrefs.GetInt("MyMoney"));
    }

    [Fact]
    public void ThreeKeysOpenThreeBoxesThatPayAndTheVideoRefillsThemUntilEightAreOpen()
    {
        // MyParameter1 holds the keys; after the win at level 0 and Continue it reads 0 while the
        // raffle opens.
        using var game = Game.AtLevel(0, new Dictionary<string, object> { ["MyParameter1"] = 3 });
        game.Run("swipe up", "wait 5", "click btnContinue");
        Assert.Equal(0, PlayerPrefs.GetInt("MyParameter1"));
        // Split('1').Length is one more than the number of owned marks across both lists; only
        // differences are compared, so the offset cancels.
        int Owned() => (PlayerPrefs.GetString("HasKnifeType") + PlayerPrefs.GetString("HasTailType")).Split('1').Length;
        foreach (var box in new[] { "0", "4", "8" })
        {
            int coins = PlayerPrefs.GetInt("MyMoney"), owned = Owned();
            game.Run("click box" + box);
            string shown = game.Text("ShowGroup/show" + box + "/Text");
            // A box either pays coins, shown as a number under it, or grants a knife or tail,
            // shown with empty text; the two asserts check that exactly one of these happened.
            bool paid = shown != "";
            Assert.Equal(coins + (paid ? int.Parse(shown) : 0), PlayerPrefs.GetInt("MyMoney"));
            Assert.Equal(owned + (paid ? 0 : 1), Owned());
        }
        game.Run("click box5");
        // With all three keys spent, box5 stays closed until BtnGet refills the keys; it then
        // opens and two keys remain.
        Assert.True(Active(game, "box5"));
        game.Run("click BtnGet", "click box5");
        Assert.False(Active(game, "box5"));
        // Visible keys are the KeyGroup children minus the inactive ones.
        Assert.Equal(2, game.Find("KeyGroup").transform.childCount - CountInactive(game.Find("KeyGroup").transform));
        game.Run("click box1", "click box2");
        Assert.True(Active(game, "BtnGroup/BtnGet"));
        game.Run("click BtnGet", "click box3", "click box6", "click box7");
        // Once every box is open, BtnGet is hidden, BtnContinue is shown and no box in BoxGroup
        // stays active.
        Assert.False(Active(game, "BtnGroup/BtnGet"));
        Assert.True(Active(game, "BtnGroup/BtnContinue"));
        Assert.Equal(0, game.Find("panel/BoxGroup").transform.childCount - CountInactive(game.Find("panel/BoxGroup").transform));
    }

    /// <summary>
    /// Counts only the direct children whose own active flag is off; a parent's state is not taken
    /// into account.
    /// </summary>
    static int CountInactive(Transform t)
    {
        int n = 0;
        foreach (Transform c in t) if (!c.gameObject.activeSelf) n++;
        return n;
    }

    [Fact]
    public void TheSettingsTogglesAreSavedAndTheMusicOneStopsAndStartsTheMusic()
    {
        using var game = new Game();
        var bg = game.Find("MainMono/BG").GetComponent<AudioSource>();
        game.Run("click btnSetting", "click Toggle1", "click Toggle3", "click Toggle2");
        // Each of the three toggles saves "false" under its own key, and the music toggle also
        // stops the BG source.
        Assert.Equal("false", PlayerPrefs.GetString("FMouseSwitch"));
        Assert.Equal("false", PlayerPrefs.GetString("ShakeSwitch"));
        Assert.Equal("false", PlayerPrefs.GetString("BGSoundSwitch"));
        Assert.False(bg.isPlaying);
        game.Run("click Toggle2");
        // Clicking the music toggle again turns the music back on.
        Assert.True(bg.isPlaying);
        // Clicking Cloth closes the settings panel.
        game.Run("click Cloth");
        Assert.False(Active(game, "PanelSetting(Clone)"));
    }

    [Fact]
    public void TryOutShowsOneButtonAfterTheSavedStateAndEitherTryMovesItOn()
    {
        using var game = AtHome();
        game.Run("click btnStart");
        // On the first opening after the saved state, only the normal try button is shown.
        Assert.False(Active(game, "btnTryOutAd"));
        game.Run("click btnTryOutNormal", "wait 0.1");
        // The normal try sets PanelTry to 3 and closes the panel. Every block gets the same Box1
        // to Box8 skin, while CurBoxType stays 0, so the skin is only tried and not equipped.
        Assert.Equal(3, PlayerPrefs.GetInt("PanelTry"));
        Assert.False(Active(game, "PanelTryOut(Clone)"));
        var blocks = game.Find("Lv_2(Clone)/Box").transform;
        Assert.True(blocks.childCount > 0);
        var skin = blocks.GetChild(0).Find("Model").GetChild(0).name;
        Assert.Matches(@"^Box[1-8]\(Clone\)$", skin);
        for (int i = 0; i < blocks.childCount; i++)
            Assert.Equal(skin, blocks.GetChild(i).Find("Model").GetChild(0).name);
        Assert.Equal(0, PlayerPrefs.GetInt("CurBoxType"));

        UIManager.Instance.ShowPanel<PanelTryOut>();
        // In state 3 the panel shows the ad button instead, and trying with it moves the state to
        // 1.
        Assert.False(Active(game, "btnTryOutNormal"));
        game.Run("click btnTryOutAd");
        Assert.Equal(1, PlayerPrefs.GetInt("PanelTry"));

        UIManager.Instance.ShowPanel<PanelTryOut>();
        int state = PlayerPrefs.GetInt("PanelTry");
        Assert.Contains(state, new[] { 2, 3 });
        // From state 1 the next state is 2 or 3, and the button shown matches it: the normal one
        // for 2, the ad one for 3.
        Assert.Equal(state == 3, Active(game, "btnTryOutAd"));
        Assert.Equal(state == 2, Active(game, "btnTryOutNormal"));
        game.Run("click window/btnBack");
        Assert.False(Active(game, "PanelTryOut(Clone)"));
        // Leaving by the back button closes the panel without moving the state.
        Assert.Equal(state, PlayerPrefs.GetInt("PanelTry"));
    }

    [Fact]
    public void SubmittingFeedbackToastsClearsAndCloses()
    {
        using var game = AtHome();
        game.Run("click btnFeedBack", "type title slow", "type description the blocks lag", "click btnSubmit");
        // Submitting with both fields typed logs the success toast and closes the panel.
        Assert.Contains("[toast] 提交成功", game.Log());
        Assert.False(Active(game, "PanelFeedBack(Clone)"));
        game.Run("click btnFeedBack", "type title again", "click window/btnClose");
        var feedback = UIManager.Instance.GetPanel<PanelFeedBack>();
        // Closing with the window's button also removes the panel, so GetPanel returns null.
        Assert.Null(feedback);
    }
}
