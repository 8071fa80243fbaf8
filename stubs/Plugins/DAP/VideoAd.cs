/*
 * Stand-in for the DAP SDK's rewarded video. LoadAd loads one and reports it playable;
 * PlayAdVideo plays a loaded one, which the player watches to its end in five seconds without
 * clicking its call to action: a successful view.
 */
namespace DAP
{
    public class VideoAd : AdStandIn
    {
        public DAPVideoAdStartCallback VideoAdStart;
        public DAPVideoAdEndCallback VideoAdEnd;
        public DAPVideoAdPlayableCallback VideoAdPlayable;
        public DAPVideoAdErrorCallback VideoAdError;

        public VideoAd(int pid) : base("rewarded video", pid) { }

        public void LoadAd() => Load(() => VideoAdPlayable?.Invoke());

        public bool IsAdPlayable() => loaded;

        public void PlayAdVideo() => Show(() => VideoAdStart?.Invoke(), 5f, () => VideoAdEnd?.Invoke(true, false), code => VideoAdError?.Invoke(code));
    }
}
