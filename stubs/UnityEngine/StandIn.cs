// The engine's part (not a Unity API): the player loop that keeps the live GameObjects and runs
// their messages, coroutines, Invoke timers, destruction and level loads frame by frame; the
// scene and prefab tables the host fills; the log; the input a test or the host feeds in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives the simulated engine: each Frame advances Time, applies queued taps, keys and level
    /// loads, then calls Start, FixedUpdate and Update, resumes coroutines, fires due Invoke
    /// timers, and calls LateUpdate and OnGUI. It then resumes end-of-frame coroutines and carries
    /// out pending destructions and synchronous loads. Scripts, coroutines, timers and pending
    /// destroys live in static lists shared with MonoBehaviour, Object and Resources, and Reset
    /// clears them between runs. Message methods are found by reflection on the script's own types
    /// and cached per type and name.
    /// </summary>
    public static class StandIn
    {
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>();
        public static List<string> Log = new List<string>();
        public static event Action<string> Logged;
        public static List<string> Drawn = new List<string>();
        public static Vector2? TapGui;
        public static bool HasQuit;     // Application.Quit was called

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool building;  // Resources is filling a prefab template: new objects are not live
        internal static List<GameObject> fresh;  // the objects of the scene being built; null between loads
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal sealed class Timer { public MonoBehaviour owner; public string name; public float at, rate; }
        internal static readonly List<Timer> invokes = new List<Timer>();
        internal static readonly List<KeyValuePair<Object, float>> destroyAt = new List<KeyValuePair<Object, float>>();
        sealed class Load { public string name; public bool additive; public AsyncOperation op; }
        static readonly List<Load> loads = new List<Load>();
        static Vector2? nextTap;
        static KeyCode? nextKey, pressed;

        public static void Frame(float dt = 1f / 30)
        {
            Time.frameCount++;
            if (nextTap != null) { Touch(nextTap.Value); nextTap = null; }
            Input.keyUp = pressed; Input.key = pressed = nextKey; nextKey = null;
            RunLoads(false);
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += dt;

            foreach (MonoBehaviour mb in Live())
                if (!mb.started && Runs(mb)) { mb.started = true; Call(mb, "Start"); }
            // FixedUpdate runs exactly once per Frame, whatever dt is, where Unity runs it zero or
            // more times per frame on a fixed timestep.
            Send("FixedUpdate");
            Send("Update");
            RunRoutines(false);
            foreach (Timer t in invokes.ToArray())
            {
                if (!invokes.Contains(t) || Time.time < t.at) continue;
                if (t.rate < 0) invokes.Remove(t); else t.at += Math.Max(t.rate, 0.0001f);
                Call(t.owner, t.name, null, false);
            }
            Send("LateUpdate");
            Drawn.Clear();
            // the OnGUI pass in GUI.depth order (as each script last set it): the nearest GUI takes the tap first
            foreach (MonoBehaviour mb in System.Linq.Enumerable.OrderBy(Live(), m => guiDepth.TryGetValue(m, out int d) ? d : 0))
                if (Has(mb.GetType(), "OnGUI") && mb.started && Runs(mb)) { GUI.depth = 0; Call(mb, "OnGUI"); guiDepth[mb] = GUI.depth; }
            RunRoutines(true);

            foreach (var d in destroyAt.ToArray())
                if (Time.time >= d.Value) { destroyAt.Remove(d); DestroyNow(d.Key); }
            RunLoads(true);
            // a tap's finger lifts in the next frame (phase Ended), as on a device
            Touch[] was = Input.touches_;
            Input.touches_ = was.Length == 1 && was[0].phase == TouchPhase.Began ? new[] { new Touch { position = was[0].position, phase = TouchPhase.Ended } } : new Touch[0];
            TapGui = null; Input.key = Input.keyUp = null;
        }
        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
        public static void RunFor(float seconds) { for (float t = 0; t < seconds; t += 1f / 30) Frame(); }

        public static void Tap(float x, float y) { nextTap = new Vector2(x, y); }
        public static bool Click(string name)
        {
            GameObject g = GameObject.Find(name);
            if (g == null) return false;
            Touch(new Vector2(Screen.width / 2f, Screen.height / 2f));
            TapGui = null;
            g.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
            Input.touches_ = new Touch[0];
            return true;
        }
        static void Touch(Vector2 gui)
        {
            Vector2 p = new Vector2(gui.x, Screen.height - gui.y);
            Input.touches_ = new[] { new Touch { position = p, phase = TouchPhase.Began } };
            Input.mousePosition = p;
            Input.upFrame = Time.frameCount + 1;
            TapGui = gui;
        }
        public static void Key(KeyCode k) { nextKey = k; }
        public static GameObject[] Objects() { return objects.ToArray(); }   // the live objects (host's `screen`)

        public static void Quit() { HasQuit = true; Send("OnApplicationQuit", null, true); }
        public static void Pause(bool paused) { Send("OnApplicationPause", paused, true); }

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
            objects.Clear(); routines.Clear(); invokes.Clear(); destroyAt.Clear(); loads.Clear(); guiDepth.Clear();
            Resources.cache.Clear();
            lock (Log) Log.Clear();
            Drawn.Clear(); TapGui = null; nextTap = null; nextKey = null; HasQuit = false;
            Input.touches_ = new Touch[0]; Input.key = Input.keyUp = pressed = null;
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0; Time.timeScale = 1; Time.frameCount = 0;
            Application.loadedLevelName = "";
        }

        internal static void Write(string line)
        {
            lock (Log) Log.Add(line);
            Logged?.Invoke(line);
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static MethodInfo[] Methods(Type type, string name)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
                var list = new List<MethodInfo>();
                for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) list.Add(m);
                return methods[(type, name)] = list.ToArray();
            }
        }
        internal static bool Has(Type type, string name) { return Methods(type, name).Length > 0; }
        // calls the named method (any access) with no argument or `arg`; an IEnumerator result
        // becomes a coroutine when `routine`; exceptions are logged
        internal static object Call(Component c, string name, object arg = null, bool routine = true)
        {
            MethodInfo[] ms = Methods(c.GetType(), name);
            if (ms.Length == 0) return null;
            MethodInfo m = Array.Find(ms, x => x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(arg))   // the overload that takes it
                ?? Array.Find(ms, x => x.GetParameters().Length == (arg == null ? 0 : 1)) ?? ms[0];
            ParameterInfo[] ps = m.GetParameters();
            try
            {
                object r = m.Invoke(c, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
                if (routine && r is IEnumerator e && c is MonoBehaviour mb) { StartRoutine(mb, e, null); return null; }
                return r;
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            catch (ArgumentException ex) { Debug.LogException(ex); }
            return null;
        }
        static readonly Dictionary<MonoBehaviour, int> guiDepth = new Dictionary<MonoBehaviour, int>();
        static List<MonoBehaviour> Live()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray())
                foreach (Component c in g.components) if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }
        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.awoken && mb.go.activeInHierarchy; }
        static void Send(string name, object arg = null, bool all = false)
        {
            foreach (MonoBehaviour mb in Live())
                if (Has(mb.GetType(), name) && (all ? !mb.destroyed && mb.go.activeInHierarchy : mb.started && Runs(mb))) Call(mb, name, arg);
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator e, string name)
        {
            if (e == null) return null;
            if (mb.go == null || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, root = e, methodName = name };
            co.stack.Push(e);
            routines.Add(co);
            Step(co);
            return co;
        }
        internal static void StopRoutines(Predicate<Coroutine> which)
        {
            foreach (Coroutine c in routines) if (which(c)) c.done = true;
            routines.RemoveAll(which);
        }
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); StopRoutines(c => c == co); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; routines.Remove(co); }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
                co.wait = y;
                co.waitFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
                return;
            }
        }
        static void RunRoutines(bool endOfFrame)
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed) { StopRoutines(c => c == co); continue; }
                object w = co.wait;
                bool ready = w is WaitForEndOfFrame ? endOfFrame
                    : !endOfFrame && (w is AsyncOperation a ? a.isDone
                    : w is Coroutine c ? c.done
                    : co.waitFrame < Time.frameCount && (!(w is WaitForSeconds) || Time.time >= co.waitUntil));
                if (ready) Step(co);
            }
        }

        // ---- destruction ----
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                // as the engine does, every part is disabled before any is destroyed
                Component[] parts = g.components.ToArray();
                if (g.activeInHierarchy) foreach (Component c in parts) if (c is MonoBehaviour mb && mb.awoken && mb.enabled) Call(mb, "OnDisable");
                foreach (Component c in parts) Kill(c, false);
                foreach (Transform t in g.transform.children.ToArray()) DestroyNow(t.gameObject);
                g.transform.parent?.children.Remove(g.transform);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (o is Component c) { Kill(c, c.go != null && c.go.activeInHierarchy); c.go?.components.Remove(c); }
            else o.destroyed = true;
        }
        static void Kill(Component c, bool active)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (active && mb.enabled) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
                StopRoutines(r => r.owner == mb);
                invokes.RemoveAll(t => t.owner == mb);
            }
            c.destroyed = true;
        }

        // ---- levels ----
        internal static AsyncOperation RequestLoad(string name, bool async, bool additive)
        {
            var l = new Load { name = name, additive = additive, op = async ? new AsyncOperation() : null };
            loads.Add(l);
            return l.op;
        }
        static void RunLoads(bool endOfFrame)
        {
            foreach (Load l in loads.ToArray())
            {
                if (endOfFrame && l.op != null) continue;
                loads.Remove(l);
                LoadNow(l.name, l.additive);
                if (l.op != null) l.op.isDone = true;
            }
        }
        static void LoadNow(string name, bool additive)
        {
            if (!Scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (!additive)
                foreach (GameObject g in objects.ToArray())
                    if (!g.destroyed && g.transform.parent == null && !g.keep) DestroyNow(g);
            Application.loadedLevelName = name;
            // as the engine does, a scene's objects and wired fields all exist before the first Awake
            fresh = new List<GameObject>();
            try { build(); } catch (Exception ex) { Debug.LogException(ex); }
            List<GameObject> built = fresh;
            fresh = null;
            foreach (GameObject g in built) if (g.transform.parent == null) g.Wake();
            // The level number passed is the name's position among Scenes' keys, not a
            // build-settings index as in Unity.
            if (!additive) Send("OnLevelWasLoaded", new List<string>(Scenes.Keys).IndexOf(name), true);
        }
    }
}
