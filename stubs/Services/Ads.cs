// Stand-in for the rewarded-video ad service (no ad network here): a video is always ready, and
// showing one reports it on standard output and counts as watched.
namespace Ads
{
    public static class RewardedVideo
    {
        public static bool IsReady()
        {
            return true;
        }

        public static void Show(System.Action<bool> onFinished)
        {
            System.Console.WriteLine("[ads] rewarded video watched");
            onFinished(true);
        }
    }
}
