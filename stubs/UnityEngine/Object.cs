// Stand-in for UnityEngine.Object: the base of everything the engine owns. Unity's null rule (a
// destroyed object == null and is false in `if (obj)`), Instantiate (deep copy of a hierarchy),
// Destroy (at the frame's end), DestroyImmediate, DontDestroyOnLoad.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Gives engine objects Unity's null rule through the destroyed flag, and clones a GameObject
    /// hierarchy with CloneTree and CopyFields, waking the copy only when it is live.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        string objName = "";
        public virtual string name { get { return objName; } set { objName = value; } }

        static bool Dead(Object o) { return (object)o == null || o.destroyed; }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && Dead(this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static Object Instantiate(Object original) { return Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
        static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            // A plain asset is copied here with MemberwiseClone, so list and array fields stay
            // shared with the original, whereas Unity copies its serialized data.
            if (go == null) { Object copy = (Object)original.MemberwiseClone(); copy.name = original.name + "(Clone)"; return copy; }
            var map = new Dictionary<Object, Object>();
            GameObject root = go.CloneTree(null, map);
            root.name = go.name + "(Clone)";
            if (position != null) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
            root.CopyFields(map);
            if (root.live) root.Wake();
            return map[original];
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (Dead(obj)) return;
            StandIn.destroyAt.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }
        public static void DestroyImmediate(Object obj) { if (!Dead(obj)) StandIn.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }
    }
}
