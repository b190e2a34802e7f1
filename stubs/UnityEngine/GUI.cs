// Stand-in for UnityEngine.GUI: the immediate-mode GUI. Nothing is drawn; every control appends a
// line to StandIn.Drawn (kind, text or [texture], rect in screen GUI coordinates after the group
// offset and GUI.matrix), and a button answers true when the frame's tap (StandIn.TapGui) lies in it
// and GUI.enabled. The first control (button, toggle, scrollbar) that takes the tap uses it up for the frame.
// matrix, color, contentColor, enabled and skin go back to their defaults at each new frame.
using System;

namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        static Matrix4x4 matrix_ = Matrix4x4.identity;
        static Color color_ = Color.white, contentColor_ = Color.white;
        static bool enabled_ = true;
        static GUISkin skin_;
        static int frame = -1, tapUsed = -1;
        internal static Vector2 offset;   // top-left of the current area or window, in GUI coordinates

        // a new frame: back to the defaults (the engine does so before each OnGUI)
        internal static void Fresh()
        {
            if (frame == Time.frameCount) return;
            frame = Time.frameCount;
            matrix_ = Matrix4x4.identity; color_ = contentColor_ = Color.white; enabled_ = true; skin_ = null;
            offset = Vector2.zero;
            GUILayout.Restart();
        }

        public static Matrix4x4 matrix { get { Fresh(); return matrix_; } set { Fresh(); matrix_ = value; } }
        public static Color color { get { Fresh(); return color_; } set { Fresh(); color_ = value; } }
        public static Color contentColor { get { Fresh(); return contentColor_; } set { Fresh(); contentColor_ = value; } }
        public static bool enabled { get { Fresh(); return enabled_; } set { Fresh(); enabled_ = value; } }
        public static int depth { get; set; }
        public static GUISkin skin
        {
            get { Fresh(); return skin_ ?? (skin_ = GUISkin.builtin); }
            set { Fresh(); skin_ = value; }
        }

        // records the control and answers whether the frame's tap hits it
        internal static bool Record(string kind, string text, Rect r)
        {
            Fresh();
            Vector3 a = matrix_.MultiplyPoint3x4(new Vector3(r.x + offset.x, r.y + offset.y, 0f));
            Vector3 b = matrix_.MultiplyPoint3x4(new Vector3(r.xMax + offset.x, r.yMax + offset.y, 0f));
            Vector3 c = matrix_.MultiplyPoint3x4(new Vector3(r.xMax + offset.x, r.y + offset.y, 0f));
            Vector3 d = matrix_.MultiplyPoint3x4(new Vector3(r.x + offset.x, r.yMax + offset.y, 0f));
            float x0 = Math.Min(Math.Min(a.x, b.x), Math.Min(c.x, d.x)), x1 = Math.Max(Math.Max(a.x, b.x), Math.Max(c.x, d.x));
            float y0 = Math.Min(Math.Min(a.y, b.y), Math.Min(c.y, d.y)), y1 = Math.Max(Math.Max(a.y, b.y), Math.Max(c.y, d.y));
            StandIn.Drawn.Add(string.Format("{0} {1} ({2},{3},{4},{5}){6}", kind, text,
                (int)Math.Round(x0), (int)Math.Round(y0), (int)Math.Round(x1 - x0), (int)Math.Round(y1 - y0), enabled_ ? "" : " disabled"));
            Vector2? tap = StandIn.TapGui;
            if (tap == null || !enabled_ || tapUsed == Time.frameCount || kind == "label" || kind == "box" || kind == "texture" || kind == "window") return false;   // only controls take the tap
            Vector2 p = tap.Value;
            if (p.x < x0 || p.x >= x1 || p.y < y0 || p.y >= y1) return false;
            tapUsed = Time.frameCount;
            return true;
        }
        internal static string Quote(string text) { return "\"" + text + "\""; }
        internal static string Name(Texture t) { return "[" + (t == null ? "" : t.name) + "]"; }

        public static void Label(Rect position, string text) { Record("label", Quote(text), position); }
        public static void Label(Rect position, string text, GUIStyle style) { Record("label", Quote(text), position); }

        public static void Box(Rect position, string text) { Record("box", Quote(text), position); }

        public static bool Button(Rect position, string text, GUIStyle style) { return Record("button", Quote(text), position); }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return Record("button", Name(image), position); }

        public static bool RepeatButton(Rect position, string text, GUIStyle style) { return Record("button", Quote(text), position); }

        public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
        {
            return Record("toggle", Quote(text), position) ? !value : value;
        }

        public static void DrawTexture(Rect position, Texture image) { Record("texture", Name(image), position); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Record("texture", Name(image), position); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { Record("texture", Name(image), position); }
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { Record("texture", Name(image), position); }

        // the window's contents are drawn at once, relative to its top-left
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
        {
            Record("window", Quote(text), clientRect);
            Vector2 was = offset;
            offset = new Vector2(offset.x + clientRect.x, offset.y + clientRect.y);
            try { func(id); } finally { offset = was; }
            return clientRect;
        }
    }
}
