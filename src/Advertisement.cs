/*
 * Drives the DAP ad SDK through one lazily created component that survives scene loads. Start
 * loads interstitial, rewarded video, exit and notification ads, and wires each SDK callback to a
 * debug log and an UploadGameMove report. Other code reaches the component through
 * GetAdvertisement or through the EventManger events registered in Awake, which are processed from
 * FixedUpdate. A caller's reward action is held in m_click and run by DelayedClick a tenth of a
 * second after a qualifying callback. Every show request sets m_isUnlockPauseAd for 10 seconds,
 * and OnApplicationPause shows an interstitial only while that flag is clear.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using GoogleMobileAds.Api;

public class Advertisement : MonoBehaviour
{
    private DAP.InterstitialAd m_interstitialAd;
    private DAP.VideoAd m_videoAd;
    private DAP.ExitAd m_ExitAd;

    /// <summary>
    /// Action run by DelayedClick. VideoAdShowUnlock and RemoveAdvertisement set it, and
    /// VideoAdShow and InterstitialAdShow clear it, so a later click or video end cannot replay an
    /// earlier reward.
    /// </summary>
    public System.Action m_click;
    public int m_numberVad = 0;
    public bool isInterstitialAdShow = false;
    /// <summary>
    /// Single instance handed out by GetAdvertisement, which is the only place that assigns it.
    /// </summary>
    private static Advertisement instance = null;

    AdvertisementType m_advertisementType = AdvertisementType.A_Null;

    /// <summary>
    /// True for 10 seconds after each show request; while it is true, OnApplicationPause does not
    /// request an interstitial.
    /// </summary>
    public bool m_isUnlockPauseAd;
    private bool m_isVideoAd;
    private float m_dttime;

    /// <summary>
    /// Placement ids passed to the DAP ad constructors and to NotificationAd.Load in Start.
    /// </summary>
    private static int INTERSTITIAL_PID = 161365;
    private static int EXIT_PID = 161364;
    private static int NOTIFICATION_PID = 161368;
    private static int VIDEO_PID = 161366;

    public static Advertisement GetAdvertisement()
    {
        // AddComponent runs Awake on the new object, so event registration and DontDestroyOnLoad
        // are done before the instance is returned.
        if (instance == null)
        {
            GameObject go = new GameObject("Advertisement");
            instance = go.AddComponent<Advertisement>();
        }

        return instance;
    }

    private void Awake()
    {
        // Registers each event name with the method of the same name on this component.
        // FixedUpdate calls processOutEvents every physics step, and OnDestroy removes the
        // registrations.
        EventManger.registerOut("VideoAdShow", this, "VideoAdShow");
        EventManger.registerOut("InterstitialAdShow", this, "InterstitialAdShow");
        EventManger.registerOut("VideoAdShowUnlock", this, "VideoAdShowUnlock");
        EventManger.registerOut("ExitAdShowUnlock", this, "ExitAdShowUnlock");
        EventManger.registerOut("RemoveAdvertisement", this, "RemoveAdvertisement");

        // Keeps the component, its loaded ads and its pending Invoke calls alive across scene
        // loads.
        DontDestroyOnLoad(this.gameObject);
    }

    virtual protected void FixedUpdate()
    {
        EventManger.processOutEvents();
    }

    private void OnDestroy()
    {
        EventManger.deregisterOut(this);
    }

    void Start()
    {
        Debug.Log("Advertisement==============Start");

        // The notification ad is loaded once here, and its callback only logs and reports the two
        // flags.
        DAP.NotificationAd.Load(Advertisement.NOTIFICATION_PID);
        DAP.NotificationAd.Callback = delegate (bool isSuccessfulView, bool isCallToActionClicked)
        {
            Debug.Log("isSuccessfulView : " + isSuccessfulView + ", isCallToActionClicked : " + isCallToActionClicked);
            UrlController.instance.UploadGameMove("Advertisement", "NotificationAd.Callback", new Dictionary<string, object>() { { "log", ("isSuccessfulView : " + isSuccessfulView + ", isCallToActionClicked : " + isCallToActionClicked) } });
        };

        // Each ad is created and loaded before its callbacks are assigned. Apart from the cases
        // commented below, those callbacks only log and report.
        m_interstitialAd = new DAP.InterstitialAd(Advertisement.INTERSTITIAL_PID);
        m_interstitialAd.LoadAd();
        m_interstitialAd.InterstitialAdReceive = delegate ()
        {
            Debug.Log("InterstitialAdReceive");
            UrlController.instance.UploadGameMove("Advertisement", "InterstitialAd", new Dictionary<string, object>() { { "log", "InterstitialAdReceive" } });
        };
        m_interstitialAd.InterstitialAdPresent = delegate ()
        {
            // Set only when the interstitial actually appears. InterstitialAdShow resets it to
            // false before each request, so it tells whether the latest request was presented.
            isInterstitialAdShow = true;
            Debug.Log("InterstitialAdPresent");
            UrlController.instance.UploadGameMove("Advertisement", "InterstitialAd", new Dictionary<string, object>() { { "log", "InterstitialAdPresent" } });
        };
        m_interstitialAd.InterstitialAdClicked = delegate ()
        {
            Debug.Log("InterstitialAdClicked");

            // This class only ever sets m_advertisementType to A_Null, so a click always schedules
            // DelayedClick. InterstitialAdShow has already cleared m_click, so the click does
            // something only if another method stored an action after the show.
            if (m_advertisementType == AdvertisementType.A_Null)
            {
                Invoke("DelayedClick", 0.1f);
            }
            UrlController.instance.UploadGameMove("Advertisement", "InterstitialAd", new Dictionary<string, object>() { { "log", "InterstitialAdClicked" } });
        };
        m_interstitialAd.InterstitialAdDismissed = delegate ()
        {
            Debug.Log("InterstitialAdDismissed");
            UrlController.instance.UploadGameMove("Advertisement", "InterstitialAd", new Dictionary<string, object>() { { "log", "InterstitialAdDismissed" } });
        };
        m_interstitialAd.InterstitialAdError = delegate (int errorCode)
        {
            Debug.Log("InterstitialAdError : " + errorCode);
            UrlController.instance.UploadGameMove("Advertisement", "InterstitialAd", new Dictionary<string, object>() { { "log", ("InterstitialAdError : " + errorCode) } });
        };

        m_videoAd = new DAP.VideoAd(Advertisement.VIDEO_PID);
        m_videoAd.LoadAd();
        m_videoAd.VideoAdEnd = delegate (bool isSuccessfulView, bool isCallToActionClicked)
        {
            Debug.Log("isSuccessfulView : " + isSuccessfulView + ", isCallToActionClicked : " + isCallToActionClicked);
            // The reward runs only for a fully watched video without a call-to-action click. The
            // pair (true, false) schedules DelayedClick; (true, true) or any unsuccessful view
            // does not.
            if (m_advertisementType == AdvertisementType.A_Null)
            {
                if (isSuccessfulView)
                {
                    if (!isCallToActionClicked)
                    {
                        Invoke("DelayedClick", 0.1f);
                    }
                }
            }
            // The next video is loaded one second after every end, whether or not the reward ran.
            Invoke("DelayedVideoLoadAd", 1f);
            UrlController.instance.UploadGameMove("Advertisement", "VideoAd", new Dictionary<string, object>() { { "log", ("isSuccessfulView : " + isSuccessfulView + ", isCallToActionClicked : " + isCallToActionClicked) } });
        };
        m_videoAd.VideoAdError = delegate (int errorCode)
        {
            Debug.Log("errorCode : " + errorCode);
            UrlController.instance.UploadGameMove("Advertisement", "VideoAd", new Dictionary<string, object>() { { "log", ("errorCode : " + errorCode) } });
        };
        m_videoAd.VideoAdPlayable = delegate ()
        {
            Debug.Log("VideoAdPlayable");
            UrlController.instance.UploadGameMove("Advertisement", "VideoAd", new Dictionary<string, object>() { { "log", "VideoAdPlayable" } });
        };
        m_videoAd.VideoAdStart = delegate ()
        {
            Debug.Log("VideoAdStart");
            UrlController.instance.UploadGameMove("Advertisement", "VideoAd", new Dictionary<string, object>() { { "log", "VideoAdStart" } });
        };

        m_ExitAd = new DAP.ExitAd(Advertisement.EXIT_PID);
        m_ExitAd.Load();
        m_ExitAd.ExitAdError = delegate (int errorCode)
        {
            Debug.Log("ExitAdError : " + errorCode);
            UrlController.instance.UploadGameMove("Advertisement", "ExitAd", new Dictionary<string, object>() { { "log", ("ExitAdError : " + errorCode) } });
        };
        m_ExitAd.ExitAdReceived = delegate ()
        {
            Debug.Log("ExitAdReceived");
            UrlController.instance.UploadGameMove("Advertisement", "ExitAd", new Dictionary<string, object>() { { "log", "ExitAdReceived " } });
        };
        m_ExitAd.ExitAdCanceled = delegate ()
        {
            Debug.Log("ExitAdCanceled");
            UrlController.instance.UploadGameMove("Advertisement", "ExitAd", new Dictionary<string, object>() { { "log", "ExitAdCanceled " } });
        };
        m_ExitAd.ExitAdClicked = delegate ()
        {
            Debug.Log("ExitAdClicked");
            UrlController.instance.UploadGameMove("Advertisement", "ExitAd", new Dictionary<string, object>() { { "log", "ExitAdClicked " } });
        };
        m_ExitAd.ExitAdDismissed = delegate ()
        {
            // Reloads after a dismissal so the exit ad can be shown again on the next request.
            m_ExitAd.Load();
            Debug.Log("ExitAdDismissed");
            UrlController.instance.UploadGameMove("Advertisement", "ExitAd", new Dictionary<string, object>() { { "log", "ExitAdDismissed " } });
        };
        m_ExitAd.ExitAdExit = delegate ()
        {
            Debug.Log("ExitAdExit");
            Application.Quit();
            UrlController.instance.UploadGameMove("Advertisement", "ExitAd", new Dictionary<string, object>() { { "log", "ExitAdExit " } });
        };
        m_ExitAd.ExitAdPresent = delegate ()
        {
            Debug.Log("ExitAdPresent");
            UrlController.instance.UploadGameMove("Advertisement", "ExitAd", new Dictionary<string, object>() { { "log", "ExitAdPresent " } });
        };
    }

    public void InterstitialAdShow()
    {
        // When Prefs.RemoveAd is 1, the method returns before locking, logging or touching
        // m_click.
        if (Prefs.RemoveAd == 1)
        {
            return;
        }
        isInterstitialAdShow = false;
        // Locks first, so an app pause in the next 10 seconds, such as while the ad is on screen,
        // does not request another interstitial.
        LockPauseAd();

        Analytics.CustomEvent("Image Advertisement", new Dictionary<string, object>() { { "InterstitialAdShow" , null} });
        
        UrlController.instance.UploadGameMove("Advertisement", "Image Advertisement", new Dictionary<string, object>() { { "InterstitialAdShow", string.Empty } });
        m_click = null;
        m_advertisementType = AdvertisementType.A_Null;
        Debug.Log("InterstitialAdShow");
        m_interstitialAd.ShowAd();
        // LoadAd is deferred by one second through a by-name Invoke, so the next interstitial is
        // fetched after this one is shown.
        Invoke("InterstitialAdReload", 1f);
    }

    public void InterstitialAdReload()
    {
        m_interstitialAd.LoadAd();
    }

    public void VideoAdShow()
    {
        LockPauseAd();
        m_click = null;
        Debug.Log("VideoAdShowUnlock.IsAdPlayable() :" + m_videoAd.IsAdPlayable());
        UrlController.instance.UploadGameMove("Advertisement", "VideoAdShow", new Dictionary<string, object>() { { "VideoAdShow", string.Empty } });
        // A video plays only when the SDK reports one ready. Otherwise a 1.5 second toast appears
        // and nothing plays, but the pause lock taken above still holds for 10 seconds.
        if (m_videoAd.IsAdPlayable())
        {
            Analytics.CustomEvent("PlayAdVideo", new Dictionary<string, object>() { { "PlayAdVideo", string.Empty } });
            UrlController.instance.UploadGameMove("Advertisement", "PlayAdVideo", new Dictionary<string, object>() { { "PlayAdVideo", string.Empty } });
            m_videoAd.PlayAdVideo();
        }
        else
        {
            Toast.instance.ShowMessage("Loading。。。", 1.5f);
            m_isVideoAd = false;
        }
    }

    public void VideoAdShowUnlock(System.Action action)
    {
        LockPauseAd();
        // Stored before playing so VideoAdEnd can run it. If no video is playable, the action
        // stays stored and runs on a later successful VideoAdEnd unless another show call clears
        // it first.
        m_click = action;
        Debug.Log("VideoAdShowUnlock.IsAdPlayable() :" + m_videoAd.IsAdPlayable());
        UrlController.instance.UploadGameMove("Advertisement", "VideoAdShow", new Dictionary<string, object>() { { "VideoAdShow", string.Empty } });
        if (m_videoAd.IsAdPlayable())
        {
            Analytics.CustomEvent("PlayAdVideo Advertisement", new Dictionary<string, object>() { { "PlayAdVideo", null } });
            UrlController.instance.UploadGameMove("Advertisement", "PlayAdVideo", new Dictionary<string, object>() { { "PlayAdVideo", string.Empty } });
            m_videoAd.PlayAdVideo();
        }
        else
        {
            Toast.instance.ShowMessage("Loading。。。", 1.5f);
            m_isVideoAd = false;
        }
    }

    public void ExitAdShowUnlock()
    {
        LockPauseAd();

        Analytics.CustomEvent("ExitAd Advertisement", new Dictionary<string, object>() { { "ExitA", null } });
        
        UrlController.instance.UploadGameMove("Advertisement", "ExitAd", new Dictionary<string, object>() { { "ExitAd", string.Empty } });
        Debug.Log("ExitAdShowUnlock");
        // The quit happens in the ExitAdExit callback, while ExitAdDismissed reloads the ad for
        // the next attempt.
        m_ExitAd.Show();
    }

    /// <summary>
    /// Target of the delayed Invoke calls. A null m_click does nothing, so callbacks can schedule
    /// this without checking it.
    /// </summary>
    public void DelayedClick()
    {
        if (m_click != null)
        {
            m_click();
        }
    }

    public void DelayedVideoLoadAd()
    {
        m_videoAd.LoadAd();
    }

    /// <summary>
    /// Each call restarts the 10 seconds: locking at 0 s and again at 8 s leaves the app locked
    /// until 18 s.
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

    void Update()
    {
        // m_dttime grows from the first frame and is not reset here, so once it passes 10 seconds
        // m_isVideoAd is forced to false on every frame.
        m_dttime += Time.deltaTime;
        if (m_dttime > 10f)
        {
            m_isVideoAd = false;
        }
    }

    void OnApplicationFocus(bool pause)
    {
    }

    /// <summary>
    /// Runs on both pause and resume, because only the lock flag is checked. Pausing at 0 s shows
    /// an interstitial and locks until 10 s, so resuming at 3 s shows nothing.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!m_isUnlockPauseAd)
        {
            InterstitialAdShow();
        }
    }

    /// <summary>
    /// Only stores the action and reports index, which defaults to 0. The action runs only if a
    /// later interstitial click or successful video end triggers DelayedClick before another show
    /// call clears m_click.
    /// </summary>
    public void RemoveAdvertisement(System.Action action, int index = 0)
    {
        m_click = action;
        Debug.Log("RemoveAdvertisement:index "+ index);

        UrlController.instance.UploadGameMove("Advertisement", "RemoveAdvertisement", new Dictionary<string, object>() { { "index", index } });
    }

}
