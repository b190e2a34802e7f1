// Stand-in for UnityEngine.Resources and TextAsset. A text asset is read from StandIn.ResourcesPath
// (any extension); a prefab path gives a template GameObject filled by StandIn.Prefabs (not live:
// Instantiate makes the live copy); any other asset is a blank placeholder named after its path
// (a Texture2D when the load names no type: the only other assets the code loads untyped are art).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        public byte[] bytes { get; internal set; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, null); }
        public static Object Load(string path, Type type)
        {
            string file = Path.GetFileName(path);
            if (type == null || type == typeof(TextAsset) || type == typeof(Object))
            {
                string dir = Path.Combine(StandIn.ResourcesPath, Path.GetDirectoryName(path) ?? "");
                if (Directory.Exists(dir))
                    foreach (string f in Directory.GetFiles(dir, file + ".*"))
                        return new TextAsset { name = file, bytes = File.ReadAllBytes(f) };
                if (type == typeof(TextAsset)) return null;
            }
            string key = path + "|" + type;
            if (cache.TryGetValue(key, out Object hit)) return hit;
            Object made;
            bool prefab = StandIn.Prefabs.TryGetValue(path, out Action<GameObject> fill);
            if (prefab || type == typeof(GameObject))
            {
                bool was = StandIn.building;
                StandIn.building = true;
                GameObject g = new GameObject(file);
                try { if (prefab) fill(g); else g.SetActive(false); }
                catch (Exception ex) { Debug.LogException(ex); }
                finally { StandIn.building = was; }
                made = g;
            }
            else
            {
                made = (Object)Activator.CreateInstance(type == null || type == typeof(Object) ? typeof(Texture2D) : type, true);
                made.name = file;
            }
            return cache[key] = made;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }
}
