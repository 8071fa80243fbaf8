/*
 * Xunit tests for the game's ads, notifications, vibration and quit flow. Each test drives the
 * game through TestGame command strings ("wait", "click path Type.Method", "call Type.Method",
 * "pause", "resume", "key") and then checks the lines in Engine.Log, the saved Prefs, the active
 * scene, the toast text or the events the test server received. Every test makes its own TestGame
 * in a using declaration, so it is disposed when the test ends. OnlyAFullViewWithoutAClickRewards
 * reads a private field by reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdTests
{
    /// <summary>
    /// Gives null, not stale text, when the toast object is inactive, so a test can check both that
    /// a message appeared and that it went away again.
    /// </summary>
    static string Toast() => TestGame.Active("GameMaster(Clone)/Toast") ? TestGame.Find("GameMaster(Clone)/Toast").GetComponent<Text>().text : null;

    [Fact]
    public void StartLoadsTheAdsAndTheNotificationResultComesBack()
    {
        using var game = new TestGame();
        // Within these three seconds of start the test expects both scheduled notifications, the
        // three ad-load callbacks and one notification-ad result sent to the server.
        game.Run("wait 3");
        Assert.True(TestGame.Logged("[notification] #1 in 83700 s: Fly me to the Sky!"));
        Assert.True(TestGame.Logged("[notification] #2 in 7200 s"));
        Assert.True(TestGame.Logged("InterstitialAdReceive"));
        Assert.True(TestGame.Logged("VideoAdPlayable"));
        Assert.True(TestGame.Logged("ExitAdReceived"));
        // The whole event string must match exactly, including the trailing comma, since Contains
        // compares each item of Events as a string.
        Assert.Contains("1 Advertisement NotificationAd.Callback log:isSuccessfulView : True, isCallToActionClicked : False,", game.Server.Events);
    }

    [Fact]
    public void WinsFromWinAdLevelOnBringAnInterstitial()
    {
        using var game = new TestGame();
        // With PassLevel set to 3, the first win and Next must log no interstitial at all. Only
        // the second win brings interstitial 161365, its analytics line and the level 4 tracking
        // line.
        Prefs.PassLevel = 3;
        game.Play(TestGame.Swing);
        game.Run("click LevelComplete/Next CanvasScript.NextLevel", "wait 0.1");
        Assert.False(TestGame.Logged("[ad] interstitial ad"));
        game.Run(TestGame.Swing);
        game.Run("click LevelComplete/Next CanvasScript.NextLevel", "wait 0.1");
        Assert.True(TestGame.Logged("[ad] interstitial ad 161365 shown"));
        Assert.True(TestGame.Logged("[analytics] Image Advertisement"));
        Assert.True(TestGame.Logged("[tracking] LEVEL_4 af_LevelComplete=4, af_starRating=3"));
    }

    [Fact]
    public void VideoNextPassesTheLevelAfterTheVideo()
    {
        using var game = new TestGame();
        // Four seconds with no input is a loss (see LevelTests), so the Over panel with VideoNext
        // is up when it is clicked.
        game.Play("wait 4", "click Over/VideoNext CanvasScript.VideoNext", "wait 0.1");
        Assert.True(TestGame.Logged("[ad] rewarded video 161366 shown"));
        // Right after the video is shown the scene is still level 1. The pass and the move to
        // scene 2 are expected only after the further 5.5 seconds, once the video has ended.
        Assert.Equal("1", Engine.ActiveScene);
        game.Run("wait 5.5");
        Assert.Equal(2, Prefs.PassLevel);
        Assert.Equal("2", Engine.ActiveScene);
    }

    [Fact]
    public void LockedVideoSkinIsUnlockedAndEquippedAfterTheVideo()
    {
        using var game = new TestGame();
        // The "wait 1" before opening the picker is what lets a video be ready. After 5.5 seconds,
        // entry 6 of the lock array is 1, skin 6 is equipped and its select mark shows.
        game.Run("wait 1", "click skin Menu.OpenSelect", "click SnapScrollRect/1/grid/6 SelectPlaySkin.SelectSkin", "wait 5.5");
        Assert.Equal(1, Prefs.GetSkinLock()[6]);
        Assert.Equal(6, Prefs.CurSkin);
        Assert.True(TestGame.Active("Select(Clone)/SnapScrollRect/1/grid/6/select"));
    }

    [Fact]
    public void WithNoVideoReadyTheToastShowsAndNothingIsGranted()
    {
        using var game = new TestGame();
        // Unlike the test above there is no wait before the clicks. The toast says loading, it is
        // gone by seven seconds, and skin 6 stays locked while skin 1 stays equipped.
        game.Run("click skin Menu.OpenSelect", "click SnapScrollRect/1/grid/6 SelectPlaySkin.SelectSkin");
        Assert.Equal("Loading。。。", Toast());
        game.Run("wait 7");
        Assert.Null(Toast());
        Assert.Equal(0, Prefs.GetSkinLock()[6]);
        Assert.Equal(1, Prefs.CurSkin);
    }

    [Fact]
    public void OnlyAFullViewWithoutAClickRewards()
    {
        using var game = new TestGame();
        game.Run("wait 1");
        Advertisement ads = Advertisement.GetAdvertisement();
        // m_videoAd is read by name through reflection, so renaming that field fails this test at
        // run time, not at compile time.
        var video = (DAP.VideoAd)typeof(Advertisement).GetField("m_videoAd", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ads);
        int rewards = 0;
        ads.m_click = () => rewards++;
        // Of the three calls only (true, false) may pay out: after the first two the count must
        // still be 0, and after the third it is 1. Each count is checked only after a 0.2 second
        // wait.
        video.VideoAdEnd(true, true);
        video.VideoAdEnd(false, false);
        game.Run("wait 0.2");
        Assert.Equal(0, rewards);
        video.VideoAdEnd(true, false);
        game.Run("wait 0.2");
        Assert.Equal(1, rewards);
    }

    [Fact]
    public void RemoveAdStopsInterstitials()
    {
        using var game = new TestGame();
        game.Run("wait 1");
        // RemoveAd is set after the ads have loaded. Neither the fired InterstitialAdShow event
        // nor the later pause may log an interstitial, and the pause unlock flag must stay false.
        Prefs.RemoveAd = 1;
        EventManger.fireOut("InterstitialAdShow");
        game.Run("wait 1", "pause");
        Assert.False(TestGame.Logged("[ad] interstitial ad"));
        Assert.False(Advertisement.GetAdvertisement().m_isUnlockPauseAd);
    }

    [Fact]
    public void PauseShowsAnInterstitialUnlessOneWasAskedForInTheLastTenSeconds()
    {
        using var game = new TestGame();
        // By the script clock the pauses fall at 1 s, 10.5 s and 11.5 s. The second pause is 9.5 s
        // after the first and shows nothing. The third is 10.5 s after it and brings the second
        // ad.
        game.Run("wait 1", "pause");
        Assert.Single(Engine.Log, line => line.StartsWith("[ad] interstitial ad 161365 shown"));
        game.Run("wait 3", "resume", "wait 6.5", "pause");
        Assert.Single(Engine.Log, line => line.StartsWith("[ad] interstitial ad 161365 shown"));
        game.Run("resume", "wait 1", "pause");
        Assert.Equal(2, Engine.Log.FindAll(line => line.StartsWith("[ad] interstitial ad 161365 shown")).Count);
    }

    [Fact]
    public void ExitAdIsShownAndLoadedAgainWhenClosed()
    {
        using var game = new TestGame();
        // ExitAdReceived must appear twice: once from the load at start and once from the reload
        // after ExitAdDismissed.
        game.Run("wait 1", "call Advertisement.ExitAdShowUnlock", "wait 3.5");
        Assert.True(TestGame.Logged("[ad] exit ad 161364 shown"));
        Assert.True(TestGame.Logged("ExitAdDismissed"));
        Assert.Equal(2, Engine.Log.FindAll(line => line == "ExitAdReceived").Count);
    }

    [Fact]
    public void AdmobAdsRewardFallBackAndShowBanners()
    {
        using var game = new TestGame();
        // Advertisement2 only exists once GetAdvertisement is called. The mediation start line is
        // expected within 0.1 s of that call.
        game.Run("wait 1", "call Advertisement2.GetAdvertisement", "wait 0.1");
        Assert.True(TestGame.Logged("[ad] AppLovin mediation started"));
        bool rewarded = false;
        // This first unlock request is followed by VideoAdShow, which shows the cross-level
        // interstitial and the loading toast. The callback must still not have fired 5.5 s later.
        Advertisement2.GetAdvertisement().VideoAdShowUnlock(() => rewarded = true);
        game.Run("call Advertisement2.VideoAdShow");
        Assert.True(TestGame.Logged("[ad] AdMob interstitial interstitial-cross-level shown"));
        Assert.Equal("Loading。。。", Toast());
        game.Run("wait 5.5");
        Assert.False(rewarded);
        // A second request with no VideoAdShow after it is the one that sets rewarded within 5.5
        // s.
        Advertisement2.GetAdvertisement().VideoAdShowUnlock(() => rewarded = true);
        game.Run("wait 5.5");
        Assert.True(rewarded);
        game.Run("call Advertisement2.RatingAdShow", "call Advertisement2.ShowBanner", "call Advertisement2.HideBanner");
        Assert.True(TestGame.Logged("[analytics] RatingAdShow"));
        Assert.True(TestGame.Logged("[ad] AdMob banner banner shown"));
        Assert.True(TestGame.Logged("[ad] AdMob banner banner hidden"));
        // Unlike the exit ad in Advertisement, this call sets the quit flag at once, with no wait.
        game.Run("call Advertisement2.ExitAdShowUnlock");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void AdmobRewardedVideoKeepsThePauseFromShowingAnInterstitial()
    {
        using var game = new TestGame();
        // The rewarded video must be the one logged. The pause straight after it must log no AdMob
        // interstitial.
        game.Run("wait 1", "call Advertisement2.GetAdvertisement", "wait 0.1", "call Advertisement2.VideoAdShow", "pause", "resume");
        Assert.True(TestGame.Logged("[ad] AdMob rewarded video rewarded-skip-level shown"));
        Assert.False(TestGame.Logged("[ad] AdMob interstitial"));
    }

    [Fact]
    public void GrabbingVibratesAndEscapeTwiceQuits()
    {
        using var game = new TestGame();
        // The first two Swing steps are enough for a grab, which logs the MediumImpact vibration.
        game.Play(TestGame.Swing.Take(2).ToArray());
        Assert.True(TestGame.Logged("[vibration] MediumImpact"));
        game.Run("key Escape");
        Assert.Equal("Press again!", Toast());
        Assert.False(Engine.QuitRequested);
        // After two seconds the toast is gone. The next Escape must still quit, so the test does
        // not require the toast to be visible at the second press.
        game.Run("wait 2");
        Assert.Null(Toast());
        game.Run("key Escape");
        Assert.True(Engine.QuitRequested);
    }
}
