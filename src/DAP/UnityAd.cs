/*
 * Declares callback signatures for interstitial, banner, video and exit ads and for notifications,
 * a top or bottom ad position, and two internal bridge interfaces. A product type enum sits
 * outside the namespace. Banner errors carry a message string, while the other error callbacks
 * carry an integer code.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

namespace DAP
{
    public delegate void DAPInterstitialAdBridgeCallback();
    public delegate void DAPInterstitialAdErrorCallback(int errorCode);

    public delegate void DAPBannerAdCallback();
    public delegate void DAPBannerAdErrorCallback(string errorMessage);

    public delegate void DAPVideoAdStartCallback();
    /// <summary>
    /// Reports two flags at the end of a video: whether it was a successful view and whether its
    /// call to action was clicked.
    /// </summary>
    public delegate void DAPVideoAdEndCallback(bool isSuccessfulView, bool isCallToActionClicked);
    public delegate void DAPVideoAdPlayableCallback();
    public delegate void DAPVideoAdErrorCallback(int errorCode);

    public delegate void DAPExitAdBridgeCallback();
    public delegate void DAPExitAdErrorCallback(int errorCode);

    public delegate void NotificationCallback(bool isSuccessfulView, bool isCallToActionClicked);

    public enum AdPosition
    {
        Top,
        Bottom
    }

    interface IDuAdNetworkBridge
    {
        void LoadNotification(int sid);
    }

    interface IAppRaterBridge
    {
        void SetFirstShowTime(int hours);
        void ShowRatingDialog();
    }
}

public enum PType
{
    Consumable,
    NonConsumable,
    Subscription
}
