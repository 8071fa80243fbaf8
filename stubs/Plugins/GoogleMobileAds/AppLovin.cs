/*
 * Stand-in for the AppLovin mediation adapter of the Google Mobile Ads SDK: AppLovin starts the
 * mediation through its client, which here reports that it has started.
 */
using GoogleMobileAds.Common.Mediation.AppLovin;
using UnityEngine;

namespace GoogleMobileAds.Api.Mediation.AppLovin
{
    public class AppLovin
    {
        static IAppLovinClient client = new AppLovinClient();

        public static void Initialize()
        {
            client.Initialize();
        }
    }
}

namespace GoogleMobileAds.Common.Mediation.AppLovin
{
    class AppLovinClient : IAppLovinClient
    {
        public void Initialize()
        {
            Debug.Log("[ad] AppLovin mediation started");
        }

        public void SetHasUserConsent(bool hasUserConsent)
        {
            Debug.Log("[ad] AppLovin user consent: " + hasUserConsent);
        }
    }
}
