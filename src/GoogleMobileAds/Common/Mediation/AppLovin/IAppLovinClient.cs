/*
 * Declares the client layer for AppLovin mediation, which starts its SDK and passes on whether the
 * user consented to personal-data use for ads.
 */
namespace GoogleMobileAds.Common.Mediation.AppLovin
{
    public interface IAppLovinClient
    {
        /// <summary>
        /// Initializes the AppLovin mobile SDK.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Sets user's consent indicating if the user has consented to allow the use of personal data
        /// to serve ads.
        /// </summary>
        /// <param name="hasUserConsent">If set to <c>true</c> the user has consented to allow the use of
        /// personal data to serve ads.</param>
        void SetHasUserConsent(bool hasUserConsent);
    }
}
