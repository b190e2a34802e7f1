// Stand-in for UnityEngine.Screen, ScreenOrientation and SleepTimeout: a 960x640 landscape screen
// whose size the host may change.
namespace UnityEngine
{
    public enum ScreenOrientation { LandscapeLeft = 3, LandscapeRight = 4 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; set; } = 960;
        public static int height { get; set; } = 640;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
}
