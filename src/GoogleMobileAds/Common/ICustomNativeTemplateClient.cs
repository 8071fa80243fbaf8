namespace GoogleMobileAds.Common
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Custom native template ad client interface. This class forms the client layer to
    /// operate on a Custom Native template ad.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Gets the template id for the custom native template ad.
        /// </summary>
        /// <returns>The template identifier.</returns>
        string GetTemplateId();

        /// <summary>
        /// Gets the image resource for the custom native template ad for the specified key.
        /// </summary>
        /// <returns>The image byte array.</returns>
        /// <param name="key">Key to get the image.</param>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Gets the list of available asset names that were sent to the client in the ad response.
        /// </summary>
        /// <returns>The available asset names.</returns>
        List<String> GetAvailableAssetNames();

        /// <summary>
        /// Gets the text value for the corresponding asset name.
        /// </summary>
        /// <returns>The text for the given asset.</returns>
        /// <param name="key">Asset name.</param>
        string GetText(string key);

        /// <summary>
        /// Performs the click action for the button asset name.
        /// </summary>
        /// <param name="assetName">Asset name of the button corresponding to its click.</param>
        void PerformClick(string assetName);

        /// <summary>
        /// Records an impression for the custom native template ad.
        /// </summary>
        void RecordImpression();
    }
}
