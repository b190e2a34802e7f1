// Stand-in for UnityEngine.Material and Shader: the settings a renderer would draw with, kept as
// set; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = new Vector2(1f, 1f);

        Material() { }
        public Material(Shader shader) { this.shader = shader; }

        public void SetFloat(string propertyName, float value) { props[propertyName] = value; }
        public void SetTexture(string propertyName, Texture texture) { props[propertyName] = texture; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { props[propertyName + "_ST"] = offset; }
    }
}
