// Stand-in for UnityEngine.Time: the player loop's clock. time and deltaTime follow timeScale;
// realtimeSinceStartup is the unscaled sum of the frames' steps.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get; internal set; }
        internal static int frameCount;
    }
}
