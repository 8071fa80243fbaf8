/*
 * Stand-in for the DAP SDK's interstitial ad. LoadAd loads one and reports it received; ShowAd
 * shows a loaded one, which the player dismisses after three seconds.
 */
namespace DAP
{
    public class InterstitialAd : AdStandIn
    {
        public DAPInterstitialAdBridgeCallback InterstitialAdReceive;
        public DAPInterstitialAdBridgeCallback InterstitialAdPresent;
        public DAPInterstitialAdBridgeCallback InterstitialAdClicked;
        public DAPInterstitialAdBridgeCallback InterstitialAdDismissed;
        public DAPInterstitialAdErrorCallback InterstitialAdError;

        public InterstitialAd(int pid) : base("interstitial ad", pid) { }

        public void LoadAd() => Load(() => InterstitialAdReceive?.Invoke());

        public void ShowAd() => Show(() => InterstitialAdPresent?.Invoke(), 3f, () => InterstitialAdDismissed?.Invoke(), code => InterstitialAdError?.Invoke(code));
    }
}
