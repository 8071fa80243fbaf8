/*
 * Shows ads through AdmobController instead of the DAP SDK. It answers the same EventManger event
 * names plus rating and banner events, and uses the same lazily created, scene-persistent
 * singleton and the same 10-second pause lock. Rewards arrive through the rewarded video's
 * OnAdRewarded event, which HandleRewardBasedVideoRewarded turns into a delayed call to the stored
 * m_click. When no rewarded video is ready, both video methods fall back to an interstitial. Start
 * initializes AppLovin mediation and starts a Google Analytics session on the GameMaster object
 * when that object exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using GoogleMobileAds.Api;
using GoogleMobileAds.Api.Mediation.AppLovin;

public class Advertisement2 : MonoBehaviour
{
    static private Advertisement2 instance = null;
    private AdvertisementType m_advertisementType = AdvertisementType.A_Null;

    public System.Action m_click;
    public bool m_isUnlockPauseAd;
    public bool isInterstitialAdShow = false;

    public static Advertisement2 GetAdvertisement()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("Advertisement2");

            instance = go.AddComponent<Advertisement2>();
        }

        return instance;
    }

    void Awake()
    {
        EventManger.registerOut("InterstitialAdShow", this, "InterstitialAdShow");
        EventManger.registerOut("VideoAdShow", this, "VideoAdShow");
        EventManger.registerOut("VideoAdShowUnlock", this, "VideoAdShowUnlock");
        EventManger.registerOut("ExitAdShowUnlock", this, "ExitAdShowUnlock");
        EventManger.registerOut("RatingAdShow", this, "RatingAdShow");
        EventManger.registerOut("ShowBanner", this, "ShowBanner");
        EventManger.registerOut("HideBanner", this, "HideBanner");


        DontDestroyOnLoad(this.gameObject);

        //声明事件
        if (AdmobController.instance.rewardBasedVideo != null)
        {
            // The handler is subscribed only if the rewarded video object exists when Awake runs;
            // if it is null at that moment, no rewards reach this component.
            AdmobController.instance.rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        }
    }

    virtual protected void FixedUpdate()
    {
        EventManger.processOutEvents();
    }

    void Start()
    {
        AppLovin.Initialize();

        // GameMaster is looked up by name and is optional; without it, no analytics session is
        // started.
        GameObject go = GameObject.Find("GameMaster");
        if (go != null)
        {
            go.GetComponent<GoogleAnalyticsV3>().StartSession();
        }
    }

    void OnDestroy()
    {
        EventManger.deregisterOut(this);
        //销毁事件
        if (AdmobController.instance.rewardBasedVideo != null)
        {
            // Mirrors the Awake subscription, so the destroyed component's handler is not left
            // attached to the rewarded video.
            AdmobController.instance.rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        }
    }

    public void InterstitialAdShow()
    {
        if (Prefs.RemoveAd == 1)
        {
            return;
        }
        // Uses the same guard and lock as Advertisement.InterstitialAdShow. Clearing m_click here
        // also drops any reward action still pending from VideoAdShowUnlock.
        isInterstitialAdShow = false;
        LockPauseAd();

        Analytics.CustomEvent("Image Advertisement", new Dictionary<string, object>() { { "InterstitialAdShow", null } });
        UrlController.instance.UploadGameMove("Advertisement", "Image Advertisement", new Dictionary<string, object>() { { "InterstitialAdShow", string.Empty } });
        m_click = null;
        m_advertisementType = AdvertisementType.A_Null;
        Debug.Log("InterstitialAdShow");

        bool isShow = AdmobController.instance.ShowInterstitial(false);

    }


    public void VideoAdShow()
    {
        // The rewarded video pauses the app, so the lock keeps the pause from showing an
        // interstitial.
        LockPauseAd();
        m_click = null;
        UrlController.instance.UploadGameMove("Advertisement", "VideoAdShow", new Dictionary<string, object>() { { "VideoAdShow", string.Empty } });
        bool isAdPlayable = AdmobController.instance.ShowRewardBasedVideo();
        Debug.Log("VideoAdShow.IsAdPlayable():" + isAdPlayable);
        if (isAdPlayable)
        {
            Analytics.CustomEvent("PlayAdVideo", new Dictionary<string, object>() { { "PlayAdVideo", null } });
            UrlController.instance.UploadGameMove("Advertisement", "PlayAdVideo", string.Empty);
        }
        else
        {
            InterstitialAdShow();
            Toast.instance.ShowMessage("Loading。。。", 1.5f);
        }
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // The reward type and amount are only printed. The actual reward is the stored m_click,
        // run 0.1 s later through DelayedClick, and it does nothing after VideoAdShow because that
        // method set m_click to null.
        string type = args.Type;
        double amount = args.Amount;
        MonoBehaviour.print(
            "HandleRewardBasedVideoRewarded event received for "
                        + amount.ToString() + " " + type);
        Analytics.CustomEvent("Unlock Success", new Dictionary<string, object>() { { "Unlock Success", null } });
        UrlController.instance.UploadGameMove("Advertisement", "Unlock Success", string.Empty);
        Invoke("DelayedClick", 0.1f);
    }

    public void VideoAdShowUnlock(System.Action action)
    {
        LockPauseAd();
        m_click = action;
        var isAdPlayable = AdmobController.instance.ShowRewardBasedVideo();

        Debug.Log("VideoAdShowUnlock.IsAdPlayable21() :" + isAdPlayable);
        if (isAdPlayable)
        {
            Analytics.CustomEvent("PlayAdVideo", new Dictionary<string, object>() { { "PlayAdVideo", null } });
            UrlController.instance.UploadGameMove("Advertisement", "PlayAdVideo", string.Empty);
        }
        else
        {
            // Unless Prefs.RemoveAd is 1, this fallback clears m_click, so when no video is ready
            // the action passed in never runs.
            InterstitialAdShow();
            Toast.instance.ShowMessage("Loading。。。", 1.5f);
        }
    }

    public void ExitAdShowUnlock()
    {
        Analytics.CustomEvent("ExitAd Advertisement", new Dictionary<string, object>() { { "ExitA", null } });
        UrlController.instance.UploadGameMove("Advertisement", "ExitAd Advertisement", string.Empty);
        Debug.Log("ExitAdShowUnlock");
        // No exit ad is shown here: the request only logs and quits.
        Application.Quit();

    }

    public void RatingAdShow()
    {
        // Only logs and reports; no rating or ad interface is shown.
        Analytics.CustomEvent("RatingAdShow", new Dictionary<string, object>() { { "RatingAdShow", null } });
        UrlController.instance.UploadGameMove("Advertisement", "RatingAdShow", string.Empty);
        Debug.Log("RatingAdShow");
    }
    public void ShowBanner()
    {
        Debug.Log("ShowBanner");
        AdmobController.instance.ShowBanner();
    }

    public void HideBanner()
    {
        Debug.Log("HideBanner");
        AdmobController.instance.HideBanner();
    }

    void OnApplicationPause(bool pause)
    {
        // Same rule as Advertisement: a pause or resume within 10 seconds of any lock shows
        // nothing.
        if (!m_isUnlockPauseAd)
        {
            InterstitialAdShow();
        }
    }

    /// <summary>
    /// Each call restarts the 10 seconds: an earlier call's UnlockPauseAd is cancelled.
    /// </summary>
    public void LockPauseAd()
    {
        m_isUnlockPauseAd = true;
        CancelInvoke("UnlockPauseAd");
        Invoke("UnlockPauseAd", 10);
    }

    public void UnlockPauseAd()
    {
        m_isUnlockPauseAd = false;
    }

    public void DelayedClick()
    {
        if (m_click != null)
        {
            m_click();
        }
    }

}
