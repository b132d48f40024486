// Stand-ins for UnityEngine.Time, Debug, Input, Screen and Application (Unity is not available here).
// Time advances 1/60 s per EngineLoop.Frame; Debug writes to standard error; Input is fed by
// EngineLoop.Touch/Drag/Lift (one finger, seen as mouse button 0).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; } = 1f / 60;
        public static float fixedDeltaTime => 0.02f;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            now = frameCount / 60.0;
            deltaTime = 1f / 60;
        }

        internal static void Reset()
        {
            frameCount = 0;
            now = 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message ?? "Null");
        /// <summary>
        /// Errors and exceptions go to the same stream as Log, told apart only by a text prefix;
        /// Unity logs them with their own log type.
        /// </summary>
        public static void LogError(object message) => Log("Error: " + message);
        public static void LogException(Exception e) => Log("Exception: " + e);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
    }

    public static class Input
    {
        static bool held;
        static int downFrame = -1;
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && downFrame == Time.frameCount;
        public static bool GetMouseButton(int button) => button == 0 && held;

        internal static void Press(float x, float y)
        {
            Move(x, y);
            held = true;
            downFrame = Time.frameCount + 1;
        }

        internal static void Move(float x, float y) => mousePosition = new Vector3(x, y, 0);

        internal static void Release() => held = false;

        internal static void Reset()
        {
            held = false;
            downFrame = -1;
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size; Unity reports the actual window or display resolution.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, LinuxPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Always a local-network connection; Unity reports the device's current state,
        /// NotReachable included.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string persistentDataPath =>
            Directory.CreateDirectory(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-persistent")).FullName;
    }
}
