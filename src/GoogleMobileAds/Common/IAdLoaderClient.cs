namespace GoogleMobileAds.Common
{
    using System;
    using GoogleMobileAds.Api;

    /// <summary>
    /// Ad loader client which provides the interface for all the operations related to the AdLoader.
    /// </summary>
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Event fired when a custom native template ad is loaded.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Event fired when an ad load fails.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Loads an ad using the specified ad request.
        /// </summary>
        /// <param name="request">Ad request to be used in making the ad request.</param>
        void LoadAd(AdRequest request);
    }
}
