/*
 * Stand-in for the DAP SDK's exit ad, the ad in the dialog shown when the player leaves. Load
 * loads one and reports it received; Show shows a loaded one, which the player closes after three
 * seconds without leaving.
 */
namespace DAP
{
    public class ExitAd : AdStandIn
    {
        public DAPExitAdErrorCallback ExitAdError;
        public DAPExitAdBridgeCallback ExitAdReceived;
        public DAPExitAdBridgeCallback ExitAdCanceled;
        public DAPExitAdBridgeCallback ExitAdClicked;
        public DAPExitAdBridgeCallback ExitAdDismissed;
        public DAPExitAdBridgeCallback ExitAdExit;
        public DAPExitAdBridgeCallback ExitAdPresent;

        public ExitAd(int pid) : base("exit ad", pid) { }

        public void Load() => Load(() => ExitAdReceived?.Invoke());

        public void Show() => Show(() => ExitAdPresent?.Invoke(), 3f, () => ExitAdDismissed?.Invoke(), code => ExitAdError?.Invoke(code));
    }
}
