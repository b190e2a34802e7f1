// Stand-in for UnityEngine.GameObject: a named object holding components and a Transform; the live
// ones are kept by the player loop (StandIn.objects). Prefab templates (Resources) are not live.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool live, keep;
        bool activeOwn = true;
        /// <summary>
        /// Unity throws when a tag that is not defined in the project is assigned; this stub stores
        /// any string.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            live = !StandIn.building;
            transform = new Transform { go = this, awoken = true };
            components.Add(transform);
            if (live) StandIn.objects.Add(this);
            if (live) StandIn.fresh?.Add(this);
        }

        public bool activeSelf { get { return activeOwn; } }
        public bool activeInHierarchy { get { return activeOwn && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value)
        {
            if (activeOwn == value) return;
            bool was = activeInHierarchy;
            activeOwn = value;
            if (was != activeInHierarchy && live) Activated(value);
        }
        // the hierarchy's activeInHierarchy changed to `on`: wake/enable or disable its parts
        void Activated(bool on)
        {
            if (on) { Wake(); return; }
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) { StandIn.StopRoutines(r => r.owner == mb); if (mb.enabled && mb.awoken) StandIn.Call(mb, "OnDisable"); }
            foreach (Transform t in transform.children.ToArray()) if (t.gameObject.activeOwn) t.gameObject.Activated(false);
        }
        // runs Awake then OnEnable on every part not yet awake, down the active hierarchy
        internal void Wake()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray()) WakePart(c);
            foreach (Transform t in transform.children.ToArray()) t.gameObject.Wake();
        }
        void WakePart(Component c)
        {
            if (StandIn.fresh != null) return;   // a scene is being built: woken when it is whole
            if (!c.awoken) { c.awoken = true; StandIn.Call(c, "Awake"); }
            if (c is Behaviour b && b.enabled && !c.destroyed) StandIn.Call(c, "OnEnable");
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (live && activeInHierarchy) WakePart(c);
            return c;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>() where T : Component
        {
            var list = new List<T>();
            foreach (Component c in components) if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>() where T : Component
        {
            if (!activeInHierarchy) return null;
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform t in transform.children) { T c = t.gameObject.GetComponentInChildren<T>(); if (c != null) return c; }
            return null;
        }
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var list = new List<T>();
            Collect(list);
            return list.ToArray();
        }
        void Collect<T>(List<T> list) where T : Component
        {
            if (!activeInHierarchy) return;
            list.AddRange(GetComponents<T>());
            foreach (Transform t in transform.children) t.gameObject.Collect(list);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed && StandIn.Has(c.GetType(), methodName)) { any = true; StandIn.Call(c, methodName, value); }
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        /// <summary>
        /// The options argument is ignored here: every level is sent with DontRequireReceiver, so
        /// no missing-receiver error is logged, whereas Unity's RequireReceiver reports one.
        /// </summary>
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            foreach (Transform t in transform.children.ToArray()) t.gameObject.BroadcastMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject g in StandIn.objects)
            {
                if (g.destroyed || g.name != path[0] || (name.StartsWith("/") && g.transform.parent != null)) continue;
                Transform t = path.Length == 1 ? g.transform : g.transform.Find(name.Trim('/').Substring(path[0].Length + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag) { GameObject[] all = FindGameObjectsWithTag(tag); return all.Length > 0 ? all[0] : null; }
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return StandIn.objects.FindAll(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray();
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        // Instantiate's part: a copy of this hierarchy (parts created, fields not yet copied)
        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(name) { tag = tag, layer = layer, activeOwn = activeOwn };
            map[this] = g;
            map[transform] = g.transform;
            g.transform.SetLocal(transform, parent);
            foreach (Component c in components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (Transform t in transform.children) t.gameObject.CloneTree(g.transform, map);
            return g;
        }
        // copies each part's fields to its copy, remapping references inside the hierarchy
        internal void CopyFields(Dictionary<Object, Object> map)
        {
            foreach (var pair in map)
            {
                if (!(pair.Key is Component src) || src is Transform) continue;
                Component dst = (Component)pair.Value;
                bool stub = src.GetType().Assembly == typeof(Object).Assembly;
                if (src is Behaviour b) ((Behaviour)dst).enabled = b.enabled;
                // For the game's own types only public, non-readonly fields without
                // [NonSerialized] are copied, so private fields marked [SerializeField] keep the
                // values the new instance was created with, while Unity's Instantiate copies them
                // too.
                for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (stub || f.IsPublic && !f.IsNotSerialized && !f.IsInitOnly)
                            f.SetValue(dst, Remap(f.GetValue(src), map));
            }
        }
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object n) ? n : v;
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (v is System.Collections.IList l && v.GetType().IsGenericType)
            {
                var copy = (System.Collections.IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) copy.Add(Remap(e, map));
                return copy;
            }
            // a [Serializable] class of the game's is stored by value: the copy gets its own, fields remapped
            Type vt = v?.GetType();
            if (vt != null && vt.IsClass && vt.IsSerializable && vt.Assembly != typeof(object).Assembly && vt.Assembly != typeof(Object).Assembly)
            {
                object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                // Only public fields are remapped one by one; private fields keep what
                // MemberwiseClone copied, so their references stay shared with the source, unlike
                // Unity's serialized copy of [SerializeField] members.
                foreach (FieldInfo f in vt.GetFields(BindingFlags.Instance | BindingFlags.Public))
                    if (!f.IsInitOnly) f.SetValue(copy, Remap(f.GetValue(v), map));
                return copy;
            }
            return v;
        }
    }
}
