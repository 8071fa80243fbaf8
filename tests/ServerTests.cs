/*
 * Checks how the game talks to the StatServer that each TestGame starts: registration, ad level
 * replies, reported events and uploaded recordings. It also checks how recordings play back as
 * movies and as ghosts. Events are asserted as strings of user id, category, action, then
 * key:value pairs each ending in a comma. Recordings are read back as PlayerMovieDataList JSON
 * whose positions are stored times 100. Several tests drive the UI with "click path Handler"
 * commands and then inspect game.Server.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ServerTests
{
    [Fact]
    public void StartRegistersTheDeviceAndReportsTheAdLevelsBack()
    {
        // These arguments set the ad levels that the server's registration reply carries.
        using var game = new TestGame(loseAdLevel: 3, winAdLevel: 6);
        // No Play is used: registration happens while the menu is open.
        game.Run("wait 1.5");
        Assert.Equal("1", Prefs.UserID);
        Assert.Equal("PLAY1", Prefs.UserName);
        Assert.Equal(3, Prefs.LoseAdLevel);
        Assert.Equal(6, Prefs.WinAdLevel);
        Assert.Contains("1 Url UpdataAdvertisement LoseAdLevel:3,WinAdLevel:6,", game.Server.Events);
    }

    [Fact]
    public void AdLevelReplyNeedsTwoParts()
    {
        using var game = new TestGame();
        game.Run("wait 1.5");
        // Reflection is needed because UpdataAdvertisementData is a non-public instance method.
        MethodInfo update = typeof(UrlController).GetMethod("UpdataAdvertisementData", BindingFlags.NonPublic | BindingFlags.Instance);
        // Of three colon-separated parts, the first two become the lose and win levels.
        update.Invoke(UrlController.instance, new object[] { "7:2:9" });
        Assert.Equal((7, 2), (Prefs.LoseAdLevel, Prefs.WinAdLevel));
        // A reply with one part leaves both levels as they were.
        update.Invoke(UrlController.instance, new object[] { "8" });
        Assert.Equal((7, 2), (Prefs.LoseAdLevel, Prefs.WinAdLevel));
    }

    [Fact]
    public void EventsBeforeRegistrationAreDroppedAndStartIt()
    {
        using var game = new TestGame();
        // This upload happens before any time passes, so before registration.
        UrlController.instance.UploadGameMove("Test", "early", new Dictionary<string, object> { { "a", 1 } });
        game.Run("wait 0.3");
        // By 0.3 s the user id is already set.
        Assert.Equal("1", Prefs.UserID);
        UrlController.instance.UploadGameMove("Test", "late", new Dictionary<string, object> { { "a", 1 } });
        game.Run("wait 0.2");
        // The early event never reaches the server, while the late one arrives with user id 1.
        Assert.DoesNotContain(game.Server.Events, e => e.Contains("early"));
        Assert.Contains("1 Test late a:1,", game.Server.Events);
    }

    [Fact]
    public void ButtonsAndResultsAreReportedWithTheirRecordings()
    {
        using var game = new TestGame();
        // Swing wins the level, and then the Replay button restarts it.
        game.Play(TestGame.Swing);
        game.Run("click LevelComplete/Replay CanvasScript.Replay", "wait 4");
        Assert.Contains("1 Menu play play:,", game.Server.Events);
        Assert.Contains("1 Game win Level:1,starRating:3,", game.Server.Events);
        Assert.Contains("1 Game ReplayButtomClick Level:1,", game.Server.Events);
        var replays = game.Server.Replays("1");
        // Two replays were uploaded for user 1: the won run with result "1" and the restarted one
        // with "0".
        Assert.Equal(new[] { "1", "0" }, replays.Select(r => r.Result));
        Assert.Equal("100", replays[0].Star);
        PlayerMovieData[] won = JsonUtility.FromJson<PlayerMovieDataList>(replays[0].GameData).d;
        Assert.InRange(won.Length, 300, 400);
        // Positions are stored times 100, so the first sample (0, 500, 0) is height 5.
        Assert.Equal(new Vector3(0, 500, 0), won[0].p);
        // The run ends around x 36.5, with a tolerance of 20 on the stored value.
        Assert.Equal(3650f, won[won.Length - 1].p.x, 20f);
    }

    [Fact]
    public void RecordingsKeepTheirFirst5400SamplesInHundredths()
    {
        using var game = new TestGame();
        game.Play("wait 1");
        Player.instance.actionTimeRec.Clear();
        // 6000 samples exceed the 5400 that OverGame keeps.
        for (int i = 0; i < 6000; i++)
        {
            Player.instance.actionTimeRec.Add(new PlayerMovieData { p = new Vector3(12.345f, -1.019f), a = Quaternion.identity });
        }
        Player.instance.OverGame();
        PlayerMovieData[] saved = JsonUtility.FromJson<PlayerMovieDataList>(Player.instance.actionRecString).d;
        Assert.Equal(5400, saved.Length);
        // 12.345 becomes 1234 and -1.019 becomes -101, so the fraction is dropped rather than
        // rounded.
        Assert.Equal(new Vector3(1234, -101, 0), saved[0].p);
        // The identity rotation's w of 1 is stored as 100.
        Assert.Equal(100f, saved[0].a.w);
    }

    [Fact]
    public void ReplayMoviePlaysTheLastRunBackAndSkipEndsIt()
    {
        using var game = new TestGame();
        game.Play(TestGame.Swing);
        // Sample 100 of the won run is used as the reference for where playback should be.
        PlayerMovieData sample = GameController.GetGameController().actionTimeRec[100];
        // The movie plays for 2.5 s before the check.
        game.Run("click LevelComplete/ReplayMovie CanvasScript.ReplayMovie", "wait 0.5", "wait 2");
        Assert.True(TestGame.Active("Canvas/Movie"));
        Assert.False(TestGame.Active("Canvas/Level"));
        // During playback the ball is kinematic, so physics does not move it.
        Assert.Equal(RigidbodyType2D.Kinematic, Player.instance.rb2d.bodyType);
        Assert.Equal(sample.p.x / 100f, Player.instance.transform.position.x, 0.5f);
        // Skip ends the movie and brings back the LevelComplete panel.
        game.Run("click skip CanvasScript.Skip", "wait 0.6");
        Assert.True(TestGame.Active("Canvas/LevelComplete"));
        Assert.False(GameController.GetGameController().isMovie);
    }

    [Fact]
    public void ButtonGamePlayPlaysTheLevelsOwnRecording()
    {
        using var game = new TestGame();
        // After 4 s without input, the Over panel's ButtonGamePlay plays the level's demo for 4 s.
        game.Play("wait 4", "click Over/ButtonGamePlay CanvasScript.ButtonGamePlay", "wait 4");
        PlayerMovieData[] demo = JsonUtility.FromJson<PlayerMovieDataList>(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "1-1.json"))).d;
        // Playback ends exactly at the demo's last sample divided by 100.
        Assert.Equal(demo[demo.Length - 1].p / 100f, Player.instance.transform.position);
        Assert.True(TestGame.Active("Canvas/LevelComplete"));
    }

    [Fact]
    public void HoldingCWhileReleasingRSavesTheLastRecording()
    {
        using var game = new TestGame();
        // R is pressed while C is held.
        game.Play("wait 4", "hold C", "key R", "free C");
        // Single requires exactly one Rec*.json file in streaming assets.
        string saved = Directory.GetFiles(Application.streamingAssetsPath, "Rec*.json").Single();
        try
        {
            Assert.Equal(Player.instance.actionRecString, File.ReadAllText(saved));
        }
        finally
        {
            // Deleting the file keeps later runs of this test finding exactly one.
            File.Delete(saved);
        }
    }

    [Fact]
    public void LocalGhostsRaceTheLevelsRecordings()
    {
        using var game = new TestGame();
        game.Play("wait 1.5");
        PlayerClone ghost = TestGame.Live<PlayerClone>();
        // The parent is sampled because the ghost moves its parent.
        Vector3 before = ghost.transform.parent.position;
        game.Run("wait 1");
        // The ghost must advance more than 3 units in one second.
        Assert.True(ghost.transform.parent.position.x > before.x + 3);
        game.Run("wait 3");
        Assert.True(ghost == null);
        // The test goes home, opens race mode and expects five ghosts there.
        game.Run("call CanvasScript.HomeBtn", "click Race Menu.LevelSelectionRace", "wait 2.6");
        Assert.Equal(5, TestGame.All<PlayerClone>().Length);
    }

    [Fact]
    public void RaceGhostsAreDownloadedFromTheServer()
    {
        using var game = new TestGame();
        // This is set before the menu opens, so the race selection reads it.
        Prefs.PassRaceLevel = 2;
        game.Run("wait 1", "click Race Menu.LevelSelectionRace", "wait 3.6");
        // The server holds exactly one replay under key 201.
        Assert.Single(game.Server.Replays("201"));
        int samples = JsonUtility.FromJson<PlayerMovieDataList>(game.Server.Replays("201")[0].GameData).d.Length;
        game.Run("wait 0.5");
        // At least one ghost's recording has the same number of samples as the downloaded replay.
        Assert.Contains(TestGame.All<PlayerClone>(), ghost => ghost.actionTimeRec.Length == samples);
    }

    [Fact]
    public void ReplayStartSpawnsGhostsOfDownloadedReplays()
    {
        using var game = new TestGame();
        game.Play("wait 4");
        // Nothing may have failed on a null reference before the replay starts.
        Assert.False(TestGame.Logged("NullReferenceException"));
        game.Run("click Over/Replay CanvasScript.Replay", "wait 1");
        PlayerReplay ghost = TestGame.Live<PlayerReplay>();
        Assert.True(ghost.StartReplay);
        // The ghost's name label is "1_" followed by the current replayIndex.
        Assert.Equal("1_" + PlayerReplay.replayIndex, ghost.transform.parent.Find("name").GetComponent<TextMesh>().text);
        Vector3 before = ghost.transform.parent.position;
        game.Run("wait 1");
        Assert.NotEqual(before, ghost.transform.parent.position);
        int spawned = PlayerReplay.replayIndex;
        game.Run("wait 3");
        // Three more seconds spawn exactly one further ghost.
        Assert.Equal(spawned + 1, PlayerReplay.replayIndex);
    }
}
