// Stand-in for UnityEngine.GUIStyle, GUIStyleState and RectOffset: how a GUI control would look.
// Nothing is drawn; the settings are kept (a copy copies them) and fixedWidth/fixedHeight size
// GUILayout controls. A string names a style of the current skin.
namespace UnityEngine
{
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
        internal GUIStyleState Copy() { return (GUIStyleState)MemberwiseClone(); }
    }

    public class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState();
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool wordWrap, richText = true, stretchWidth = true;
        public float fixedWidth, fixedHeight;
        public RectOffset padding = new RectOffset();

        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            name = other.name; font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle;
            alignment = other.alignment; wordWrap = other.wordWrap; richText = other.richText; stretchWidth = other.stretchWidth;
            fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
            normal = other.normal.Copy(); active = other.active.Copy();
            padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
        }

        public static implicit operator GUIStyle(string name) { return GUI.skin.GetStyle(name); }
    }
}
