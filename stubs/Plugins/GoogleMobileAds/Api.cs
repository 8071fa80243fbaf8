/*
 * Stand-in for the Google Mobile Ads SDK: ad requests, the event arguments, the rewarded video,
 * the interstitial and the banner. A requested ad loads in a later frame; a shown interstitial is
 * closed by the player after three seconds; a shown rewarded video is watched to its end in five
 * seconds and rewards the player before it closes. Events come on the main thread, through Loom.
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

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        bool loaded;
        string adUnitId;

        public static RewardBasedVideoAd Instance
        {
            get { return instance ?? (instance = new RewardBasedVideoAd()); }
        }

        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            Loom.QueueOnMainThread(() => loaded = true);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("[ad] AdMob rewarded video " + adUnitId + " playing");
            Loom.QueueOnMainThread(() =>
            {
                Debug.Log("[ad] AdMob rewarded video " + adUnitId + " watched to the end");
                if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "reward", Amount = 1 });
                if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
            }, 5f);
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Loom.QueueOnMainThread(() => loaded = true);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("[ad] AdMob interstitial " + adUnitId + " shown");
            Loom.QueueOnMainThread(() => Debug.Log("[ad] AdMob interstitial " + adUnitId + " closed"), 3f);
        }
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
