// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode: the touches and keys that the player
// loop's StandIn.Tap/Click/Key feed in for one frame.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Escape = 27, B = 98 }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        internal static Touch[] touches_ = new Touch[0];
        internal static KeyCode? key, keyUp;   // pressed this frame / released this frame (pressed the last)
        internal static int upFrame = -1;   // the frame after a tap: the button is released

        public static int touchCount { get { return touches_.Length; } }
        public static Touch[] touches { get { return (Touch[])touches_.Clone(); } }
        public static Touch GetTouch(int index) { return touches_[index]; }
        public static Vector3 mousePosition { get; internal set; }
        public static bool multiTouchEnabled { get; set; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && touches_.Length > 0 && touches_[0].phase == TouchPhase.Began; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Time.frameCount == upFrame; }
        public static bool GetKeyDown(KeyCode k) { return key == k; }
        public static bool GetKeyUp(KeyCode k) { return keyUp == k; }
    }
}
