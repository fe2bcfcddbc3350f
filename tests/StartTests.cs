/*
 * Covers LoadScene's consent panel and the first start of MainScene. Agreeing without ticking
 * choose only logs a toast and keeps PanelLoad. Ticking it saves "true" in IsAgreeProtocol and
 * loads the game HUD, while refusing saves "false" and asks the engine to quit. The launch facts
 * compare a fresh save, which gets seeded values, with seeded prefs, which are kept.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 and 2: the consent panel and the start of MainScene.</summary>
public class StartTests
{
    [Fact]
    public void AgreeingWithTheBoxTickedSavesTheConsentAndLoadsTheGame()
    {
        using var game = new Game("LoadScene");
        game.Run("click agreeBtn");
        Assert.Contains("[toast] 请勾选同意并阅读用户协议和隐私政策", game.Log());
        Assert.NotNull(game.Find("PanelLoad"));

        // The protocol and privacy buttons only open their pages, as the sdk log shows, and choose
        // ticks the box so the second agree goes through.
        game.Run("click protocolBtn", "click privacyBtn", "click choose", "click agreeBtn", "wait 0.1");
        var log = game.Log();
        Assert.Contains("[sdk] open user agreement", log);
        Assert.Contains("[sdk] open privacy policy", log);
        Assert.Equal("true", PlayerPrefs.GetString("IsAgreeProtocol"));
        Assert.Null(game.Find("PanelLoad"));
        Assert.NotNull(game.Find("Normal/PanelGame(Clone)"));
    }

    [Fact]
    public void RefusingSavesTheRefusalAndQuits()
    {
        using var game = new Game("LoadScene");
        game.Run("click refuseBtn");
        Assert.Equal("false", PlayerPrefs.GetString("IsAgreeProtocol"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void FirstLaunchSeedsTheSaveShowsTheHudBuildsLevelZeroAndPlaysMusic()
    {
        using var game = new Game();
        // An empty save is seeded with MyBest 1, CurLevel 0 and only box 0 owned; level 0 builds
        // with two blocks and plays Bg0.
        Assert.Equal(1, PlayerPrefs.GetInt("MyBest"));
        Assert.Equal("1,0,0,0,0,0,0,0,0", PlayerPrefs.GetString("HasBoxType"));
        Assert.Equal(0, PlayerPrefs.GetInt("CurLevel"));
        Assert.NotNull(game.Find("Normal/PanelGame(Clone)"));
        Assert.Equal(2, game.Find("BoxGroup/Lv_0(Clone)/Box").transform.childCount);
        var bg = game.Find("MainMono/BG").GetComponent<AudioSource>();
        Assert.True(bg.isPlaying);
        Assert.Equal("Bg0", bg.clip.name);
    }

    [Fact]
    public void ALaterLaunchKeepsTheSavedProgress()
    {
        using var game = new Game(prefs: new Dictionary<string, object> { ["MyBest"] = 1, ["CurLevel"] = 1, ["HasBoxType"] = "1,1,0,0,0,0,0,0,0" });
        // Saved values are kept, and CurLevel 1 shows as "2" on the HUD.
        Assert.Equal("1,1,0,0,0,0,0,0,0", PlayerPrefs.GetString("HasBoxType"));
        Assert.Equal("2", game.Find("PanelGame(Clone)/panel/Level/n2").GetComponent<UnityEngine.UI.RawImage>().texture.name);
    }
}
