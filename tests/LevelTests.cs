/*
 * Xunit tests for the level flow: the menu, the skin picker, swinging between hooks, the lose and
 * win panels, the star rating, the level order past the last level, and the secret and race
 * levels. Each test sets Prefs or PlayerPrefs, drives a fresh TestGame with command strings, and
 * reads back UI state by object path, the Prefs values, Player.instance and Engine.ActiveScene.
 * TestGame.Swing is a shared command list that the tests use to win whatever level is loaded. The
 * helpers below turn a path into text, a fill amount or a star count.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Counts the active Image under Stars/1, Stars/2 and Stars/3, giving 0 to 3.
    /// </summary>
    static int StarsShown() => Enumerable.Range(1, 3).Count(i => TestGame.Active("Canvas/LevelComplete/Stars/" + i + "/Image"));

    /// <summary>
    /// Find gives null for a missing path (the picker test asserts this), so this helper and Fill
    /// throw a NullReferenceException rather than failing an assert.
    /// </summary>
    static string Text(string path) => TestGame.Find(path).GetComponent<Text>().text;

    static float Fill(string path) => TestGame.Find(path).GetComponent<Image>().fillAmount;

    [Fact]
    public void TheGameMasterIsMadeOnceAndKeptAcrossScenes()
    {
        using var game = new TestGame();
        game.Play("wait 0.5");
        Assert.True(UrlController.instance != null);
        Assert.NotNull(TestGame.Find("Advertisement"));
        // After HomeBtn the menu must hold exactly one root with a UrlController, so the game
        // master survived the scene change without being copied.
        game.Run("call CanvasScript.HomeBtn", "wait 0.5");
        Assert.Equal("Menu", Engine.ActiveScene);
        Assert.Single(Engine.Roots, r => r.GetComponent<UrlController>() != null);
        Assert.Equal("1", Prefs.UserID);
    }

    [Fact]
    public void MenuSavesTheNameAndPlaysTheCurrentLevelOrRace()
    {
        using var game = new TestGame();
        // Typing into the menu's InputField must save the name under the PlayerPrefs key
        // "UserName" straight away.
        game.Run("wait 1", "type InputField Ann");
        Assert.Equal("Ann", PlayerPrefs.GetString("UserName"));
        Prefs.PassLevel = 35;
        game.Run("click Play Menu.LevelSelection");
        // With 35 passed, Play loads scene 26 while CurLevel is 35. This is the same running past
        // level 30 that NextLevelWrapsPastTheLastLevel checks.
        Assert.Equal("26", Engine.ActiveScene);
        Assert.Equal(35, Prefs.CurLevel);
        game.Run("call CanvasScript.HomeBtn", "wait 0.1");
        Prefs.PassRaceLevel = 7;
        // A saved PassRaceLevel of 7 must load race scene 201.
        game.Run("click Race Menu.LevelSelectionRace");
        Assert.Equal("201", Engine.ActiveScene);
    }

    [Fact]
    public void SkinPickerSwipesAndEquipsOnlyUnlockedSkins()
    {
        using var game = new TestGame();
        PlayerPrefs.SetInt("SkinLock3", 1);
        // Skin 3 is unlocked by its PlayerPrefs key before start. A drag from x 900 to 500 must
        // land on page 1, and the reverse drag must return to page 0.
        game.Run("wait 1", "click skin Menu.OpenSelect", "wait 0.1", "down 900 300", "up 500 300", "wait 1");
        Assert.Contains("SnapScrollRect page 1", game.Run("show"));
        game.Run("down 500 300", "up 900 300", "wait 1", "click SnapScrollRect/0/grid/2 SelectPlaySkin.SelectSkin");
        Assert.Equal(1, Prefs.CurSkin);
        // Skin 2 is locked, so choosing it leaves skin 1 equipped and shows its unlock condition.
        Assert.Equal("FINISH LEVEL 5", Text("Select(Clone)/tiaojian"));
        game.Run("click SnapScrollRect/0/grid/3 SelectPlaySkin.SelectSkin", "click Return SelectPlaySkin.Return", "wait 0.1");
        Assert.Equal(3, Prefs.CurSkin);
        Assert.Null(TestGame.Find("Select(Clone)"));
        // Return closes the picker clone, and the menu icon must show sprite character301 for skin
        // 3.
        Assert.Equal("character301", TestGame.Find("Canvas/Menu/skin/icon").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void SwingingHookToHookReachesTheFinish()
    {
        using var game = new TestGame();
        // After the first three Swing steps the player is hanging from hook1. The "up" below must
        // clear currentHook.
        game.Play(TestGame.Swing.Take(3).ToArray());
        Assert.Equal("hook1", Player.instance.currentHook.name);
        game.Run("up");
        Assert.Null(Player.instance.currentHook);
        // The rest of the script runs from its fifth step. The win must collect all 7 of 7 stars
        // and fill the jd bar to at least 0.9.
        game.Run(TestGame.Swing.Skip(4).ToArray());
        Assert.True(TestGame.Active("Canvas/LevelComplete"));
        Assert.Equal("7/7", Text("Canvas/Level/starsNum/Text"));
        Assert.InRange(Fill("Canvas/Level/jd"), 0.9f, 1f);
        // Only the part of the time text before the first ':' is checked, and it must lie between
        // 7 and 12.
        Assert.InRange(int.Parse(Text("Canvas/Movie/time").Split(':')[0]), 7, 12);
        Assert.InRange(GameController.GetGameController().actionTimeRec.Count, 300, 400);
    }

    [Fact]
    public void FallingOrTheGameOverZoneLosesAndReplayRestarts()
    {
        using var game = new TestGame();
        // Four seconds with no input ends in the Over panel, with the player near y = -10 (within
        // 0.5).
        game.Play("wait 4");
        Assert.True(TestGame.Active("Canvas/Over"));
        Assert.Equal(-10f, Player.instance.transform.position.y, 0.5f);
        // After Replay, a 1.1 second hold and a release, the run is still lost, but higher:
        // between y = -7 and -4.
        game.Run("click Over/Replay CanvasScript.Replay", "wait 0.7", "down", "wait 1.1", "up", "wait 3");
        Assert.True(TestGame.Active("Canvas/Over"));
        Assert.InRange(Player.instance.transform.position.y, -7f, -4f);
        // On a normal level the Over panel hides Next. The secret-level test below expects it
        // shown.
        Assert.False(TestGame.Active("Canvas/Over/Next"));
    }

    [Fact]
    public void WinPanelRatesPassesAndMovesOn()
    {
        using var game = new TestGame();
        game.Play(TestGame.Swing);
        // Winning level 1 gives 100%, 3 stars, its pass flag, PassLevel 2 and a secret-level bar
        // at 0.2 (checked to 3 decimals).
        Assert.Equal("100%", Text("Canvas/LevelComplete/StarsJdt/Text"));
        Assert.Equal(3, StarsShown());
        Assert.Equal(1, Prefs.GetLevelPass(1));
        Assert.Equal(2, Prefs.PassLevel);
        Assert.Equal(0.2f, Fill("Canvas/LevelComplete/NextStcret/NextStcret"), 3);
        // The skin unlock panel must stay hidden after level 1. The next test expects it after
        // level 5.
        Assert.False(TestGame.Active("Canvas/equip"));
        game.Run("click LevelComplete/Next CanvasScript.NextLevel", "wait 0.1");
        Assert.Equal("2", Engine.ActiveScene);
        Assert.Equal("Level - 2", Text("Canvas/Level/lvl"));
    }

    [Fact]
    public void FifthLevelUnlocksASkinAndTheFirstSecretLevel()
    {
        using var game = new TestGame();
        // Setting PassLevel to 5 makes the Swing win count as level 5. That win offers skin 2
        // (sprite character201) and fills the secret bar to 1.
        Prefs.PassLevel = 5;
        game.Play(TestGame.Swing);
        Assert.True(TestGame.Active("Canvas/equip"));
        Assert.Equal("character201", TestGame.Find("Canvas/equip/play").GetComponent<Image>().sprite.name);
        game.Run("click Equip CanvasScript.EquipNow");
        Assert.Equal(2, Prefs.CurSkin);
        Assert.True(TestGame.Active("Canvas/LevelComplete/NextStcret/Image"));
        Assert.Equal(1f, Fill("Canvas/LevelComplete/NextStcret/NextStcret"));
        game.Run("click NextStcret/NextStcret CanvasScript.NextStcret");
        Assert.Equal("s1", Engine.ActiveScene);
    }

    [Theory]
    [InlineData(80, 3)]
    [InlineData(79, 2)]
    [InlineData(50, 2)]
    [InlineData(49, 1)]
    public void StarRatingFollowsTheShareOfStarsCollected(int collected, int stars)
    {
        using var game = new TestGame();
        game.Play("wait 0.1");
        // Setting 100 stars in all makes the collected count equal the percent shown. The rows sit
        // either side of each boundary: 80 gives 3 stars, 79 and 50 give 2, and 49 gives 1. So the
        // tests expect 3 stars from 80% and 2 from 50%.
        GameController.GetGameController().LevelStarsNumber = 100;
        GameController.GetGameController().LevelCurStarsNumber = collected;
        // The panel is called directly rather than by winning. The two seconds give it time to
        // show the stars before they are counted.
        game.Run("call CanvasScript.LevelCompletePanel", "wait 2");
        Assert.Equal(collected + "%", Text("Canvas/LevelComplete/StarsJdt/Text"));
        Assert.Equal(stars, StarsShown());
    }

    [Theory]
    [InlineData(30, "30")]
    [InlineData(31, "22")]
    [InlineData(40, "21")]
    public void NextLevelWrapsPastTheLastLevel(int passed, string scene)
    {
        using var game = new TestGame();
        game.Play("wait 0.1");
        // The expected scenes run through 21 to 30 in turn past level 30: 30 stays 30, 31 gives 22
        // and 40 gives 21. The menu test's 35 giving 26 fits the same run.
        Prefs.PassLevel = passed;
        game.Run("call CanvasScript.NextLevel");
        Assert.Equal(scene, Engine.ActiveScene);
    }

    [Fact]
    public void SecretProgressFillsBetweenSecretLevels()
    {
        using var game = new TestGame();
        Prefs.PassLevel = 7;
        Prefs.PassSecretLevel = 2;
        game.Play("wait 0.1", "call CanvasScript.LevelCompletePanel");
        Assert.Equal(0.4f, Fill("Canvas/LevelComplete/NextStcret/NextStcret"), 3);
        // With PassLevel 7 and the second secret level next, the bar stands at 0.4 and its Button
        // is disabled.
        Assert.False(TestGame.Find("Canvas/LevelComplete/NextStcret/NextStcret").GetComponent<Button>().enabled);
        // Calling NextStcret directly still loads s2, so only the disabled Button, not the method,
        // keeps a player from starting early.
        game.Run("call CanvasScript.NextStcret");
        Assert.Equal("s2", Engine.ActiveScene);
    }

    [Fact]
    public void LevelSelectionOpensPassedLevelsOnlyAndPlaysTheChosenOne()
    {
        using var game = new TestGame();
        game.Play(TestGame.Swing);
        game.Run("click LevelComplete/LevelSelection CanvasScript.LevelSelection", "wait 0.1");
        Assert.Equal("LevelSelection", Engine.ActiveScene);
        // Only passed levels get an enabled button: level 2 is open after winning level 1, and
        // level 3 is not.
        Assert.True(TestGame.Find("Canvas/2").GetComponent<Button>().enabled);
        Assert.False(TestGame.Find("Canvas/3").GetComponent<Button>().enabled);
        // The click command calls the method even on the disabled button 3. The method itself must
        // log "Need to unlock".
        game.Run("click 3 LevelSelection.LevelButtonClicked");
        Assert.True(TestGame.Logged("Need to unlock"));
        game.Run("click 2 LevelSelection.LevelButtonClicked", "wait 0.1");
        Assert.Equal("2", Engine.ActiveScene);
        Assert.Equal("Level - 2", Text("Canvas/Level/lvl"));
        game.Run("call CanvasScript.LevelSelection", "wait 0.1", "click 1 LevelSelection.LevelButtonClicked", "wait 0.1");
        Assert.Equal("Level - 1", Text("Canvas/Level/lvl"));
        game.Run(TestGame.Swing);
        Assert.True(TestGame.Active("Canvas/LevelComplete"));
        // Replaying level 1 after unlocking 2 must not move PassLevel on or mark level 2 passed.
        Assert.Equal(2, Prefs.PassLevel);
        Assert.Equal(0, Prefs.GetLevelPass(2));
    }

    [Fact]
    public void WinningARaceOpensTheNextRace()
    {
        using var game = new TestGame();
        // Level 1's pass flag is set before the race button is used. The first race is scene 200.
        Prefs.SetLevelPass(1);
        game.Run("wait 1", "click Race Menu.LevelSelectionRace");
        Assert.Equal("200", Engine.ActiveScene);
        game.Run(TestGame.Swing);
        // Winning race 200 sets its pass flag and moves PassRaceLevel to 2. Next then loads 201
        // and sets RaceLevel to 2.
        Assert.Equal(1, Prefs.GetLevelPass(200));
        Assert.Equal(2, Prefs.PassRaceLevel);
        game.Run("click LevelComplete/Next CanvasScript.NextLevel");
        Assert.Equal("201", Engine.ActiveScene);
        Assert.Equal(2, Prefs.RaceLevel);
    }

    [Fact]
    public void RaceLevelRestartsAtOnceOnALoss()
    {
        using var game = new TestGame();
        // A race loss must not show the Over panel. After 3.5 seconds the player must be back near
        // y = 5, the restart point.
        game.Run("wait 1", "click Race Menu.LevelSelectionRace", "wait 3.5");
        Assert.False(TestGame.Active("Canvas/Over"));
        Assert.Equal(5f, Player.instance.transform.position.y, 0.5f);
    }

    [Fact]
    public void LettingGoOfARaceHookInItsDirectionBoosts()
    {
        using var game = new TestGame();
        game.Run("wait 1", "click Race Menu.LevelSelectionRace", "wait 0.6");
        // Placing the player at (34, 10) before the press is what makes hook5 the one grabbed.
        Player.instance.transform.position = new Vector3(34, 10);
        game.Run("down", "wait 0.05");
        Assert.Equal("hook5", Player.instance.currentHook.name);
        // The position is set again after the grab, so the release starts from the same place each
        // run.
        Player.instance.transform.position = new Vector3(34, 10);
        float speedUp = Player.instance.rb2d.velocity.y;
        game.Run("up");
        // Letting go must add 13 to 15 to the upward speed and spawn a Jiashu clone.
        Assert.InRange(Player.instance.rb2d.velocity.y - speedUp, 13f, 15f);
        Assert.NotNull(TestGame.Find("Jiashu(Clone)"));
    }

    [Fact]
    public void SecretLevelsHaveTheirMusicPassFlagsAndLosePanel()
    {
        // loseAdLevel is 99 here, and the first loss on the secret level shows the Over panel at
        // once. With the default, the last test expects a restart first at PassLevel 5.
        using var game = new TestGame(loseAdLevel: 99);
        Prefs.PassLevel = 5;
        game.Play(TestGame.Swing.Append("click NextStcret/NextStcret CanvasScript.NextStcret").Append("wait 0.1").ToArray());
        // The secret level must play music game2, show an empty level number and show the secret
        // marker.
        Assert.Contains("music game2", game.Run("show"));
        Assert.Equal("", Text("Canvas/Level/lvl"));
        Assert.True(TestGame.Active("Canvas/Level/secret"));
        game.Run("wait 4");
        // The secret-level Over panel offers Next but not VideoNext, the reverse of a normal
        // level.
        Assert.True(TestGame.Active("Canvas/Over/Next"));
        Assert.False(TestGame.Active("Canvas/Over/VideoNext"));
        game.Run("click Over/Replay CanvasScript.Replay");
        game.Run(TestGame.Swing);
        // Winning secret level 1 sets its flag and moves PassSecretLevel to 2. The link to the
        // next secret level must then be hidden.
        Assert.Equal(1, Prefs.GetSecretLevelPass(1));
        Assert.Equal(2, Prefs.PassSecretLevel);
        Assert.False(TestGame.Active("Canvas/LevelComplete/NextStcret"));
    }

    [Fact]
    public void EverySecondLossFromLoseAdLevelShowsAnAdAndThePanel()
    {
        using var game = new TestGame();
        Prefs.PassLevel = 5;
        game.Play("wait 4");
        // With the default TestGame at PassLevel 5, the first loss restarts the level with no
        // panel, leaving the player near y = 5.
        Assert.False(TestGame.Active("Canvas/Over"));
        Assert.Equal(5f, Player.instance.transform.position.y, 0.5f);
        // The second loss, 3.5 seconds later, brings the Over panel and interstitial 161365.
        game.Run("wait 3.5");
        Assert.True(TestGame.Active("Canvas/Over"));
        Assert.True(TestGame.Logged("[ad] interstitial ad 161365 shown"));
    }
}
