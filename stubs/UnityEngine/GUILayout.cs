// Stand-in for UnityEngine.GUILayout and GUILayoutOption: automatic layout, kept simple. An area
// (or the screen) holds a running cursor; each control takes the width of its options (else the
// rest of the line, or an estimate from its text inside a horizontal group) and the height of its
// options (else the style's fixedHeight, else 30), then the cursor moves on. Controls record and
// answer taps as GUI's do.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal float? width, height;
    }

    public static class GUILayout
    {
        sealed class Group
        {
            public bool horizontal, area;
            public float x0, y0, width, x, y, maxW, maxH;
            public Vector2 offsetBefore;
        }
        static readonly List<Group> groups = new List<Group>();

        internal static void Restart() { groups.Clear(); }

        static Group Top()
        {
            GUI.Fresh();
            if (groups.Count == 0) groups.Add(new Group { width = Screen.width });
            return groups[groups.Count - 1];
        }

        static float? Option(GUILayoutOption[] options, bool width)
        {
            float? v = null;
            if (options != null)
                foreach (GUILayoutOption o in options) if (o != null && (width ? o.width : o.height) != null) v = width ? o.width : o.height;
            return v;
        }

        // the next control's rect in the current area's coordinates
        static Rect Next(GUILayoutOption[] options, GUIStyle style, string text)
        {
            Group g = Top();
            float w = Option(options, true) ?? (style != null && style.fixedWidth > 0 ? style.fixedWidth
                : g.horizontal ? Math.Max(30f, (text ?? "").Length * (style != null && style.fontSize > 0 ? style.fontSize : 14) * 0.6f + 8f)
                : g.x0 + g.width - g.x);
            // Unity sizes a control from its style and content; here the height falls back to 30
            // and the width to an estimate from the text's length.
            float h = Option(options, false) ?? (style != null && style.fixedHeight > 0 ? style.fixedHeight : 30f);
            return Advance(g, w, h);
        }
        static Rect Advance(Group g, float w, float h)
        {
            Rect r = new Rect(g.x, g.y, w, h);
            if (g.horizontal) { g.x += w; g.maxH = Math.Max(g.maxH, h); }
            else { g.y += h; g.maxW = Math.Max(g.maxW, w); }
            return r;
        }

        static void Begin(bool horizontal, GUILayoutOption[] options)
        {
            Group g = Top();
            groups.Add(new Group { horizontal = horizontal, x0 = g.x, y0 = g.y, x = g.x, y = g.y, width = Option(options, true) ?? g.x0 + g.width - g.x });
        }
        static void End()
        {
            Group c = groups[groups.Count - 1];
            groups.RemoveAt(groups.Count - 1);
            if (c.area) { GUI.offset = c.offsetBefore; return; }
            Advance(Top(), c.horizontal ? c.x - c.x0 : c.width, c.horizontal ? c.maxH : c.y - c.y0);
        }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption { width = width }; }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption { height = height }; }

        public static void BeginArea(Rect screenRect)
        {
            Top();
            groups.Add(new Group { area = true, width = screenRect.width, offsetBefore = GUI.offset });
            GUI.offset = new Vector2(GUI.offset.x + screenRect.x, GUI.offset.y + screenRect.y);
        }
        public static void EndArea() { End(); }
        public static void BeginHorizontal(params GUILayoutOption[] options) { Begin(true, options); }
        public static void EndHorizontal() { End(); }
        public static void BeginVertical(params GUILayoutOption[] options) { Begin(false, options); }
        public static void EndVertical() { End(); }
        /// <summary>
        /// Unity's scroll view clips and scrolls its contents and returns the dragged position; in
        /// this stub it is a plain vertical group and scrollPosition always comes back unchanged.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { Begin(false, options); return scrollPosition; }
        public static void EndScrollView() { End(); }

        public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("label", GUI.Quote(text), Next(options, null, text)); }

        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Record("button", GUI.Quote(text), Next(options, null, text)); }

        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.Record("toggle", GUI.Quote(text), Next(options, style, text)) ? !value : value;
        }

        /// <summary>
        /// Unity returns the value the bar is dragged to; this stub always returns value as given,
        /// so a scrollbar never moves.
        /// </summary>
        public static float HorizontalScrollbar(float value, float size, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            GUI.Record("scrollbar", GUI.Quote(value.ToString(System.Globalization.CultureInfo.InvariantCulture)), Next(options, null, null));
            return value;
        }
    }
}
