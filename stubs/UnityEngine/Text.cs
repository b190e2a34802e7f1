// Stand-in for UnityEngine.Font, FontStyle, TextAnchor, TextAlignment and TextMesh: text settings
// kept as set; nothing is drawn.
namespace UnityEngine
{
    public sealed class Font : Object { }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }

    // text shown in the 3D scene
    public sealed class TextMesh : Component
    {
        public string text = "";
        public int fontSize;
        public TextAnchor anchor;
        public TextAlignment alignment;
    }
}
