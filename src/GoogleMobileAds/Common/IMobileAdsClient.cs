namespace GoogleMobileAds.Common
{
    /// <summary>
    /// This is the mobile ads client interface. This class acts as the mobile ads client layer.
    /// </summary>
    public interface IMobileAdsClient
    {
        /// <summary>
        /// Initialize the Mobile Ads SDK with the specified app ID. This method must only be
        /// called once.
        /// </summary>
        /// <param name="appId">App ID.</param>
        void Initialize(string appId);

        /// <summary>
        /// Sets the application volume for all ad formats.
        /// </summary>
        /// <param name="volume">Application Volume must be within the range, [0.0f, 1.0f].
        /// </param>
        void SetApplicationVolume(float volume);

        /// <summary>
        /// Sets the application muted state for all ad formats.
        /// </summary>
        /// <param name="muted">If set to <c>true</c> muted.</param>
        void SetApplicationMuted(bool muted);
    }
}
