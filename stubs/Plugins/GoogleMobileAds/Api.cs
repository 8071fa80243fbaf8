/*
 * Stand-in for the Google Mobile Ads SDK: ad requests, the event arguments, the rewarded video,
 * the interstitial and the banner. A requested ad loads in a later frame; a shown interstitial is
 * closed by the player after three seconds; a shown rewarded video is watched to its end in five
 * seconds and rewards the player before it closes. They share the DAP stand-ins' course (AdStandIn).
 */
using System;
using DAP;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class RewardBasedVideoAd : AdStandIn
    {
        static RewardBasedVideoAd instance;

        RewardBasedVideoAd() : base("AdMob rewarded video", null) { }

        public static RewardBasedVideoAd Instance
        {
            get { return instance ?? (instance = new RewardBasedVideoAd()); }
        }

        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            id = adUnitId;
            Load(() => { });
        }

        public bool IsLoaded() => loaded;

        public void Show() => Show(() => { }, 5f, () =>
        {
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }, code => { });
    }

    public class InterstitialAd : AdStandIn
    {
        public InterstitialAd(string adUnitId) : base("AdMob interstitial", adUnitId) { }

        public void LoadAd(AdRequest request) => Load(() => { });

        public bool IsLoaded() => loaded;

        public void Show() => Show(() => { }, 3f, () => { }, code => { });
    }

    public class BannerView
    {
        readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request) { }

        public void Show()
        {
            Debug.Log("[ad] AdMob banner " + adUnitId + " shown");
        }

        public void Hide()
        {
            Debug.Log("[ad] AdMob banner " + adUnitId + " hidden");
        }
    }
}
