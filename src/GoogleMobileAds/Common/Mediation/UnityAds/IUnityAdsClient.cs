/*
 * Declares the client layer that passes the user's GDPR consent to Unity Ads mediation.
 */
namespace GoogleMobileAds.Common.Mediation.UnityAds
{
    public interface IUnityAdsClient
    {
        /// <summary>
        /// Sets user's GDPR (General Data Protection Regulation) consent.
        /// </summary>
        /// <param name="consent">If set to <c>true</c> the user has given GDPR consent.</param>
        void SetGDPRConsentMetaData(bool consent);
    }
}
