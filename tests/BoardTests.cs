/*
 * Each test starts its own Game, either a first launch on level 0 or a game past its first launch
 * on a chosen level, and drives it with swipe and wait commands. It then checks block transforms,
 * PlayerPrefs, the MainManager singleton, scene objects and the printed log. Each game sits in a
 * using block, so disposing it restores the console and fails the test if the engine recorded any
 * exception.
 */
using proHappyBlockCut;
using UnityEngine;
using Xunit;

/// <summary>The board's rules under job 3: links, bones, walls, doors, groups, pickups and the win.</summary>
public class BoardTests
{
    /// <summary>
    /// Block positions come from the children of the level's Box object, taken in child order, so
    /// index 0 and 1 are the first two blocks in that level's hierarchy.
    /// </summary>
    static Transform Block(Game game, string level, int index) => game.Find(level + "/Box").transform.GetChild(index);

    [Fact]
    public void LinkedBlocksShowOneBoneAndShrinkOnTheirOpenSidesUntilTheBoneIsCut()
    {
        using var game = new Game();
        Transform a = Block(game, "Lv_0(Clone)", 0), b = Block(game, "Lv_0(Clone)", 1);
        Assert.True(a.Find("ToRight").gameObject.activeSelf);
        Assert.False(b.Find("ToRight").gameObject.activeSelf);
        // Assert.Equal on Vector3 goes through the stub's approximate Equals, so float results
        // such as 0.95 match within 1e-5. While the two blocks are linked, each model is 0.05
        // wider than its cut size of 0.9, and each is moved 0.025 toward the bone. That is +0.025
        // for a on the right side and -0.025 for b.
        Assert.Equal(new Vector3(0.95f, 1, 0.9f), a.Find("Model").localScale);
        Assert.Equal(new Vector3(0.025f, 0, 0), a.Find("Model").localPosition);
        Assert.Equal(new Vector3(-0.025f, 0, 0), b.Find("Model").localPosition);
        // The wait gives the cut time to finish. Afterwards a's ToRight bone is gone, and both
        // models go back to 0.9 wide and centred.
        game.Run("swipe up", "wait 0.2");
        Assert.Null(a.Find("ToRight"));
        Assert.Equal(new Vector3(0.9f, 1, 0.9f), a.Find("Model").localScale);
        Assert.Equal(new Vector3(0.9f, 1, 0.9f), b.Find("Model").localScale);
        Assert.Equal(Vector3.zero, b.Find("Model").localPosition);
    }

    [Fact]
    public void WallsClosedDoorsAndGroupsThatStayStopASlide()
    {
        using (var game = new Game())
        {
            // On level 0, sliding left and then down leaves block 0 at the origin.
            game.Run("swipe left", "swipe down", "wait 0.5");
            Assert.Equal(Vector3.zero, Block(game, "Lv_0(Clone)", 0).position);
        }
        using (var game = Game.AtLevel(2))
        {
            // On level 2, a slide up stops block 0 at z 1 and block 1 at z 2 rather than letting
            // them run on.
            game.Run("swipe up", "wait 1");
            Assert.Equal(new Vector3(0, 0, 1), Block(game, "Lv_2(Clone)", 0).position);
            Assert.Equal(new Vector3(0, 0, 2), Block(game, "Lv_2(Clone)", 1).position);
        }
        using (var game = Game.AtLevel(2))
        {
            // The same level slid right moves block 0 one cell in x and leaves it at z 2.
            game.Run("swipe right", "wait 1");
            Assert.Equal(new Vector3(1, 0, 2), Block(game, "Lv_2(Clone)", 0).position);
        }
    }

    [Fact]
    public void KeyCashAndRedPacketCellsAreTakenOnceAndTheWinNeedsEveryEndPoint()
    {
        using var game = Game.AtLevel(1);
        // One slide up on level 1 collects the cash (10 money), the key (MyParameter1 1) and the
        // red packet (m_curMapDiamode 1). It removes the Key and Cash objects and opens the door
        // by animation, with its collider disabled. The level is not finished yet.
        game.Run("swipe up", "wait 1");
        Assert.Equal(10, PlayerPrefs.GetInt("MyMoney"));
        Assert.Equal(1, PlayerPrefs.GetInt("MyParameter1"));
        Assert.Equal(1, MainManager.Instance.m_curMapDiamode);
        Assert.Null(game.Find("Lv_1(Clone)/Key"));
        Assert.Null(game.Find("Lv_1(Clone)/Cash"));
        var door = game.Find("Door0");
        Assert.Equal("Open", door.GetComponent<Animator>().state);
        Assert.False(door.GetComponent<BoxCollider>().enabled);
        Assert.DoesNotContain("finish", game.Log());

        // Sliding back over the emptied cells leaves the totals at 10 and 1, so each pickup counts
        // once.
        game.Run("swipe down", "wait 1", "swipe up", "wait 1");
        Assert.Equal(10, PlayerPrefs.GetInt("MyMoney"));
        Assert.Equal(1, PlayerPrefs.GetInt("MyParameter1"));

        // Reaching the end point opens the reward popup at type 1 and logs the finish of Level_1.
        game.Run("swipe right", "wait 1");
        Assert.NotNull(game.Find("Panel_HD(Clone)/Panel/Types/Type1"));
        Assert.Null(game.Find("HDMod/HD0"));
        Assert.Equal(new Vector3(2, 0, 2), Block(game, "Lv_1(Clone)", 0).position);
        Assert.Contains("[analytics] finish Level_1", game.Log());

        using var two = Game.AtLevel(2);
        // On level 2, a slide down moves block 1 only to z 1 and logs no finish, because not every
        // end point is covered.
        two.Run("swipe down", "wait 1");
        Assert.Equal(new Vector3(0, 0, 1), Block(two, "Lv_2(Clone)", 1).position);
        Assert.DoesNotContain("finish", two.Log());
    }

    [Fact]
    public void ASwitchCellReskinsEveryBlockAndGoes()
    {
        using var game = Game.AtLevel(2);
        // After the switch, both blocks carry the same Box0 to Box8 clone as their model's first
        // child, and the Switch0 cell is destroyed.
        game.Run("swipe up", "wait 1");
        string skin = Block(game, "Lv_2(Clone)", 0).Find("Model").GetChild(0).name;
        Assert.Matches("^Box[0-8]\\(Clone\\)$", skin);
        Assert.Equal(skin, Block(game, "Lv_2(Clone)", 1).Find("Model").GetChild(0).name);
        Assert.Null(game.Find("Switch0"));
        Assert.Contains("[analytics] finish Level_2", game.Log());
    }
}
