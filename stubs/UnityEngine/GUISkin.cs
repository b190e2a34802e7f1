// Stand-in for UnityEngine.GUISkin: a set of named GUI styles and a font. A style the skin does not
// hold yet is made blank under that name (missing art is a blank placeholder) and kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GUISkin : ScriptableObject
    {
        internal static readonly GUISkin builtin = new GUISkin { name = "builtin" };
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);
        public Font font;

        public GUIStyle GetStyle(string styleName)
        {
            if (!styles.TryGetValue(styleName, out GUIStyle s)) styles[styleName] = s = new GUIStyle { name = styleName };
            return s;
        }
    }
}
