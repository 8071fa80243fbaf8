/*
 * Shows the game's Google Mobile Ads with the ad unit ids of admob, for Android or iOS: an
 * interstitial after a failed level and one between levels, a rewarded video and a banner. Each
 * ad is loaded ahead, and a shown one is replaced by a newly loaded one.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobController : MonoBehaviour
{
    public static AdmobController instance;
    public Admob admob;
    public RewardBasedVideoAd rewardBasedVideo;

    // [0] between levels, [1] after a failed level.
    private InterstitialAd[] interstitials = new InterstitialAd[2];
    private BannerView bannerView;

    private bool isIos
    {
        get { return Application.platform == RuntimePlatform.IPhonePlayer; }
    }

    void Awake()
    {
        instance = this;
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdClosed += (sender, args) => RequestRewardBasedVideo();
        RequestRewardBasedVideo();
        RequestInterstitial(false);
        RequestInterstitial(true);
    }

    private void RequestInterstitial(bool levelFailed)
    {
        string adUnitId = isIos ? admob.iosInterstitial : levelFailed ? admob.levelFailedInterstitial : admob.crossLevelInterstitial;
        InterstitialAd interstitial = new InterstitialAd(adUnitId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
        interstitials[levelFailed ? 1 : 0] = interstitial;
    }

    private void RequestRewardBasedVideo()
    {
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), isIos ? admob.iosRewarded : admob.skipLevelRewarded);
    }

    /// <summary>
    /// Returns false, showing nothing, while that interstitial is not loaded yet.
    /// </summary>
    public bool ShowInterstitial(bool levelFailed)
    {
        InterstitialAd interstitial = interstitials[levelFailed ? 1 : 0];
        if (!interstitial.IsLoaded())
        {
            return false;
        }
        interstitial.Show();
        RequestInterstitial(levelFailed);
        return true;
    }

    public bool ShowRewardBasedVideo()
    {
        if (!rewardBasedVideo.IsLoaded())
        {
            return false;
        }
        rewardBasedVideo.Show();
        return true;
    }

    public void ShowBanner()
    {
        if (bannerView == null)
        {
            bannerView = new BannerView(isIos ? admob.iosBanner : admob.androidBanner, AdSize.Banner, AdPosition.Bottom);
            bannerView.LoadAd(new AdRequest.Builder().Build());
        }
        bannerView.Show();
    }

    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }
}
