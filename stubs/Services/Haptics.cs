// Stand-in for the device's haptics (iOS Taptic Engine / Android vibrator), which is not available
// here: each vibration is reported on standard output as "[haptics] kind".
namespace Haptics
{
    public static class HapticFeedback
    {
        public static void Play(string kind)
        {
            System.Console.WriteLine("[haptics] " + kind);
        }
    }
}
