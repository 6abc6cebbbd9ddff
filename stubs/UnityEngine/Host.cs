// Part of the stand-in for the Unity engine: the player's loop. Host (used only by example/ and
// tests/) keeps the world, loads scenes, steps frames and feeds input; Time, Application, Input,
// Touch and Screen are what the scripts read of it. Messages (Awake, Update, OnTriggerEnter...) are
// found by name whatever their access; an exception thrown by one is logged (Debug log) and the
// frame goes on, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static float FrameTime = 0.02f;   // game seconds a frame (before timeScale)

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static readonly List<(int index, string name, Action build)> scenes = new List<(int, string, Action)>();
        static (int index, string name, Action build)? pendingScene;
        internal static int prefabDepth;
        internal static bool urlPending;
        static bool deferring;

        public static string SceneName { get; private set; } = "";

        /// <summary>A fresh world: every object gone (without messages), scenes forgotten, time, input,
        /// screen and network back to their defaults, PlayerPrefs read from prefsPath, log beside it.</summary>
        public static void Reset(string prefsPath)
        {
            foreach (GameObject g in objects) g.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear(); components.Clear(); behaviours.Clear(); pendingAwake.Clear(); destroyQueue.Clear();
            Coroutines.list.Clear(); Invocations.list.Clear(); scenes.Clear();
            pendingScene = null; SceneName = "";
            urlPending = false; deferring = false; prefabDepth = 0;
            Time.Reset(); Input.Reset(); Screen.width = 1280; Screen.height = 720;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Physics.Clear();
            Debug.Open(Path.ChangeExtension(prefsPath, ".log"));
            PlayerPrefs.Load(prefsPath);
        }

        public static void RegisterScene(int index, string name, Action build) => scenes.Add((index, name, build));

        internal static void RequestLoad(int index, string name)
        {
            foreach (var s in scenes)
                if (name == null ? s.index == index : s.name == name) { pendingScene = s; return; }
            Debug.LogError("Level '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
        }

        /// <summary>A root GameObject outside the scene; what build creates is outside it too (a prefab part).</summary>
        public static GameObject Prefab(string name, Action<GameObject> build = null)
        {
            prefabDepth++;
            try { var g = new GameObject(name); build?.Invoke(g); return g; }
            finally { prefabDepth--; }
        }

        public static void SetMouse(Vector3 position, bool down) { Input.mouse = position; Input.wantHeld = down; }
        public static void SetTouches(params Touch[] touches) => Input.touchList = touches == null ? new Touch[0] : (Touch[])touches.Clone();
        public static void SetReachability(NetworkReachability r) => Application.internetReachability = r;

        /// <summary>Sends OnApplicationPause(paused) to every enabled behaviour on an active object.</summary>
        public static void PauseApplication(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.destroyed && b.awoken && b.isEnabled && !b.go.isPrefab && b.go.activeInHierarchy)
                    Call(b, "OnApplicationPause", paused, true);
        }

        public static IEnumerable<GameObject> SceneObjects => objects.FindAll(g => !g.destroyed && !g.isPrefab);

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < n; i++) Step();
        }

        /// <summary>One frame: OpenURL return and input edges; Start; time and FixedUpdate (+physics);
        /// Update, Invoke, coroutines, LateUpdate, OnGUI; then due Destroys and a pending scene load.</summary>
        public static void Step()
        {
            Time.frameCount++;
            if (urlPending) { urlPending = false; PauseApplication(true); PauseApplication(false); }
            Input.BeginFrame();

            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.started || b.destroyed || !b.awoken || b.pending || !b.isEnabled || b.go.isPrefab || !b.go.activeInHierarchy) continue;
                b.started = true;
                if (Call(b, "Start", null, false) is System.Collections.IEnumerator e) Coroutines.Start(b, e, null);
            }

            // Unity measures deltaTime from the real length of each frame. Here every frame
            // advances game time by exactly FrameTime times timeScale, so a run repeats step for
            // step however fast the machine is.
            Time.frameDelta = FrameTime * Time.timeScale;
            Time.now += Time.Exact(FrameTime) * Time.Exact(Time.timeScale);
            // Unity limits how many fixed steps one frame may catch up on through
            // Time.maximumDeltaTime. This loop has no such cap and runs every fixed step that fits
            // before the new frame time.
            while (Time.fixedDeltaTime > 0f && Time.fixedNow + Time.Exact(Time.fixedDeltaTime) <= Time.now + 1e-7)
            {
                Time.fixedNow += Time.Exact(Time.fixedDeltaTime);
                Time.inFixed = true;
                try { Each("FixedUpdate"); Physics.Simulate(Time.fixedDeltaTime); Physics.UpdateTriggers(); }
                finally { Time.inFixed = false; }
            }

            Each("Update");
            Invocations.Tick();
            Coroutines.Tick();
            Each("LateUpdate");
            // Unity calls OnGUI several times a frame, once for each GUI event such as layout,
            // repaint and input. This stub calls it once per frame.
            Each("OnGUI");

            for (int i = 0; i < destroyQueue.Count;)
            {
                var d = destroyQueue[i];
                if (Time.Reached(d.due)) { destroyQueue.RemoveAt(i); Kill(d.obj); } else i++;
            }
            Compact();
            if (pendingScene != null) { var s = pendingScene.Value; pendingScene = null; LoadNow(s); }
        }

        static void Each(string message)
        {
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.started && !b.destroyed && b.isEnabled && b.go.activeInHierarchy) Call(b, message, null, false);
            }
        }

        static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void LoadNow((int index, string name, Action build) s)
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && !g.isPrefab && !g.keep && (object)g.transform.parentT == null) Kill(g);
            Compact();
            SceneName = s.name;
            Time.levelStart = Time.now;
            deferring = true;
            try { s.build?.Invoke(); }
            finally { deferring = false; }
            for (int i = 0; i < pendingAwake.Count; i++) { MonoBehaviour b = pendingAwake[i]; b.pending = false; Wake(b); }
            pendingAwake.Clear();
        }

        // ---- lifecycle ----

        internal static void Attach(GameObject g, Component c)
        {
            c.go = g;
            g.components.Add(c);
            components.Add(c);
            if (c is MonoBehaviour b) behaviours.Add(b);
        }

        /// <summary>A new behaviour: Awake/OnEnable now, or after the scene builder returns, or never for a prefab part.</summary>
        internal static void Appear(MonoBehaviour b)
        {
            if (b.go.isPrefab) return;
            if (deferring) { b.pending = true; pendingAwake.Add(b); }
            else Wake(b);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (b.destroyed || b.pending || b.go.isPrefab || !b.go.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake", null, false); }
            if (b.isEnabled && !b.enableSent && !b.destroyed && b.go.activeInHierarchy) { b.enableSent = true; Call(b, "OnEnable", null, false); }
        }

        internal static void Sleep(MonoBehaviour b)
        {
            if (b.enableSent) { b.enableSent = false; Call(b, "OnDisable", null, false); }
        }

        internal static void ActiveChanged(GameObject g, bool wasActive)
        {
            bool now = g.activeInHierarchy;
            if (!wasActive && now) Activate(g);
            else if (wasActive && !now) Deactivate(g);
        }

        static void Activate(GameObject g)
        {
            if (g.destroyed || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour b) Wake(b);
            foreach (Transform t in g.transform.children.ToArray()) if (t.go.activeSelf) Activate(t.go);
        }

        static void Deactivate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour b) { Sleep(b); Coroutines.StopAll(b); }
            foreach (Transform t in g.transform.children.ToArray()) Deactivate(t.go);
        }

        /// <summary>Destroys now: OnDisable/OnDestroy to the behaviours (of the whole hierarchy for a GameObject).</summary>
        internal static void Kill(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is GameObject g)
            {
                if (g.dying) return;
                KillTree(g);
                g.transform.parentT?.children.Remove(g.transform);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour b) Retire(b);
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void KillTree(GameObject g)
        {
            g.dying = true;
            foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour b && !b.destroyed) Retire(b);
            foreach (Transform t in g.transform.children.ToArray()) if (!t.go.destroyed) KillTree(t.go);
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
        }

        static void Retire(MonoBehaviour b)
        {
            Sleep(b);
            Coroutines.StopAll(b);
            if (b.awoken && !b.go.isPrefab) Call(b, "OnDestroy", null, false);
        }

        /// <summary>Live components of the type (or GameObjects) on active scene objects, in creation order.</summary>
        internal static IEnumerable<Object> Live(Type type)
        {
            if (type == typeof(GameObject))
            {
                foreach (GameObject g in objects.ToArray())
                    if (!g.destroyed && !g.isPrefab && g.activeInHierarchy) yield return g;
                yield break;
            }
            foreach (Component c in components.ToArray())
                if (!c.destroyed && type.IsInstanceOfType(c) && !c.go.isPrefab && c.go.activeInHierarchy) yield return c;
        }

        // ---- messages ----

        internal static void Send(GameObject g, string name, object value, bool hasArg, bool broadcast, bool requireReceiver)
        {
            if (Object.IsNull(g) || g.isPrefab || !g.activeInHierarchy) return;
            bool found = SendTree(g, name, value, hasArg, broadcast);
            if (!found && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static bool SendTree(GameObject g, string name, object value, bool hasArg, bool broadcast)
        {
            bool found = false;
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed && !b.pending && FindMethod(b.GetType(), name, hasArg ? 1 : 0) != null)
                {
                    found = true;
                    Call(b, name, value, hasArg);
                }
            if (broadcast)
                foreach (Transform t in g.transform.children.ToArray())
                    if (!t.go.destroyed && t.go.activeInHierarchy) found |= SendTree(t.go, name, value, hasArg, true);
            return found;
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The most derived method of that name callable with argc arguments (a one-argument
        /// message also finds a parameterless method), whatever its access.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out MethodInfo m)) return m;
            m = Search(type, name, argc) ?? (argc == 1 ? Search(type, name, 0) : null);
            methods[(type, name, argc)] = m;
            return m;
        }

        static MethodInfo Search(Type type, string name, int argc)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = mi.GetParameters();
                    if (ps.Length < argc) continue;
                    bool ok = true;
                    for (int i = argc; i < ps.Length; i++) ok &= ps[i].IsOptional;
                    if (ok) return mi;
                }
            return null;
        }

        /// <summary>Calls the message on b (if it has it) and returns its result; exceptions are logged.</summary>
        internal static object Call(MonoBehaviour b, string name, object arg, bool hasArg)
        {
            MethodInfo m = FindMethod(b.GetType(), name, hasArg ? 1 : 0);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            var args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                args[i] = i == 0 && hasArg ? arg : (ps[i].HasDefaultValue ? ps[i].DefaultValue : Type.Missing);
            try { return m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return null;
        }
    }

    /// <summary>Gives new components what a loaded scene would: public list and array
    /// fields start empty, [Serializable] class fields start as new instances.</summary>
    internal static class Serializer
    {
        internal static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t != typeof(string)
            && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System");

        internal static void Init(object obj)
        {
            for (Type t = obj.GetType(); t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !f.IsPublic) continue;
                    if (f.GetValue(obj) != null) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray) f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(ft));
                    else if (IsSerializableClass(ft))
                    {
                        object v = Activator.CreateInstance(ft, true);
                        if (ft.Assembly != typeof(Object).Assembly) Init(v);
                        f.SetValue(obj, v);
                    }
                }
        }
    }

    public static class Time
    {
        internal static double now, fixedNow, levelStart;
        internal static float frameDelta;
        internal static bool inFixed;
        static float scale = 1f;

        /// <summary>Scaled game seconds since Host.Reset (the fixed step's time inside FixedUpdate).</summary>
        public static float time => (float)(inFixed ? fixedNow : now);
        /// <summary>Host.FrameTime * timeScale (fixedDeltaTime inside FixedUpdate).</summary>
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        public static float timeSinceLevelLoad => (float)((inFixed ? fixedNow : now) - levelStart);
        public static int frameCount { get; internal set; }

        /// <summary>The float as the decimal number it was written as (0.02f is 0.02), so steps add up exactly.</summary>
        internal static double Exact(float f) => float.IsFinite(f) && Math.Abs(f) < 1e20f ? (double)(decimal)f : f;
        internal static double After(float seconds) => now + Exact(Math.Max(0f, seconds));
        internal static bool Reached(double at) => now >= at - 1e-6;

        internal static void Reset()
        {
            now = fixedNow = levelStart = 0; frameDelta = 0; inFixed = false; scale = 1f; frameCount = 0; fixedDeltaTime = 0.02f;
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// Unity reports the device's real network state. This stub never reads the network and
        /// only returns what Host.Reset or Host.SetReachability last set.
        /// </summary>
        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Loads the registered scene at the end of the frame (unknown: an error is logged, nothing changes).</summary>
        public static void LoadLevel(int index) => Host.RequestLoad(index, null);
        public static void LoadLevel(string name) => Host.RequestLoad(-1, name);

        /// <summary>The app leaves for the page; at the start of the next frame it gets OnApplicationPause(true), then (false).</summary>
        public static void OpenURL(string url)
        {
            // Unity hands the URL to the system to open. Here nothing is opened: only this log
            // line and the pause pair at the next Step remain.
            Debug.Log("OpenURL " + url);
            Host.urlPending = true;
        }
    }

    /// <summary>
    /// Unity's TouchPhase also has Moved, Stationary and Canceled. With only these two, a touch can
    /// never be reported as moving or held still.
    /// </summary>
    public enum TouchPhase { Began, Ended }

    /// <summary>
    /// Unity's Touch also carries fingerId, deltaPosition, tapCount and more. This one holds only
    /// position and phase, both set by whoever builds the touches.
    /// </summary>
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Mouse button 0 and touches as fed by Host.SetMouse / Host.SetTouches.</summary>
    public static class Input
    {
        internal static Vector3 mouse;
        internal static bool wantHeld;
        static bool held, down, up;
        internal static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// Unity reads button 1 as the right mouse button and 2 as the middle one. Here any button
        /// but 0 always reads as up, and the Down and Up checks below do the same.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];

        internal static void BeginFrame() { down = wantHeld && !held; up = !wantHeld && held; held = wantHeld; }
        internal static void Reset() { mouse = Vector3.zero; wantHeld = held = down = up = false; touchList = new Touch[0]; }
    }

    /// <summary>
    /// Unity reads the size of the actual window or screen. This stub reports whatever Host last
    /// set, 1280 by 720 after Reset, and nothing resizes it.
    /// </summary>
    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }
}
