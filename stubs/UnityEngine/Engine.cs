// Stand-in for the Unity engine's player loop, with the pieces of the engine that the game reads
// (Time, Input, Debug, Resources, PlayerPrefs). Engine is the host's handle on it: it registers
// scenes, loads them, runs frames of 1/60 s and delivers fingers and physics contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
        public static Object Load(string path) => registry.TryGetValue(path, out Object o) ? o : null;
    }

    /// <summary>Kept in a file: Save writes it, and Engine.Reset (a new start) reads it back.</summary>
    public static class PlayerPrefs
    {
        internal static string path;
        internal static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void Save() => File.WriteAllLines(path, ints.Select(p => p.Key + "=" + p.Value));
        internal static void Load(string file)
        {
            path = file;
            ints = File.Exists(file)
                ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                : new Dictionary<string, int>();
        }
    }

    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>The objects of the loaded scene.</summary>
        public static IEnumerable<GameObject> Objects => objects;
        internal class Invocation { public MonoBehaviour target; public string method; public float due, repeat; }
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        static readonly HashSet<Component> awoken = new HashSet<Component>(), started = new HashSet<Component>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<Action> nextFrame = new List<Action>();
        internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static bool loading;
        static string pendingScene;
        public static string activeScene;
        public static int frameCount;
        /// <summary>Every exception a script threw; the loop logs it and goes on, as Unity does.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        /// <summary>A new start of the program: nothing loaded, clocks at zero, preferences read from the file.</summary>
        public static void Reset(string prefsFile)
        {
            objects.Clear(); invokes.Clear(); routines.Clear(); doomed.Clear(); awoken.Clear(); started.Clear();
            scenes.Clear(); nextFrame.Clear(); ignored.Clear(); errors.Clear(); Resources.registry.Clear();
            pendingScene = activeScene = null;
            frameCount = 0;
            Time.time = 0f; Time.deltaTime = 0f; Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f;
            Input.touches = new Touch[0];
            // Seeding with 0 makes every run draw the same random numbers, while Unity seeds its
            // generator differently on each start.
            Random.rng = new System.Random(0);
            EventSystems.EventSystem.current = new EventSystems.EventSystem();
            Purchasing.UnityPurchasing.Reset();
            PlayerPrefs.Load(prefsFile);
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>A prefab: out of the scene, loaded by that path and copied by Instantiate.</summary>
        public static void RegisterResource(string path, GameObject prefab)
        {
            foreach (GameObject g in Subtree(prefab)) { g.isAsset = true; objects.Remove(g); }
            Resources.registry[path] = prefab;
        }

        /// <summary>Loads a scene now: the loaded one goes, the new one is built, then woken.</summary>
        public static void LoadScene(string name)
        {
            pendingScene = null;
            foreach (GameObject go in objects.ToArray()) Remove(go);
            activeScene = name;
            loading = true;
            try { scenes[name](); } finally { loading = false; }
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy) Wake(go);
        }

        internal static void RequestScene(string name) => pendingScene = name;

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void Added(Component c)
        {
            if (!loading && c.gameObject.activeInHierarchy && !c.gameObject.isAsset) Wake(c);
        }

        static void Wake(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Wake(c);
        }

        static void Wake(Component c)
        {
            if (awoken.Add(c)) Call(c, "Awake");
            if (c is Behaviour b && b.enabled) Call(c, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (loading || go.isAsset || wasActive == go.activeInHierarchy) return;
            foreach (GameObject g in Subtree(go).ToArray())
            {
                // Deactivation sends no OnDisable and only stops the coroutines of the subtree,
                // while Unity calls OnDisable on each enabled script that goes inactive.
                if (go.activeInHierarchy) { if (g.activeInHierarchy) Wake(g); }
                else routines.RemoveAll(r => r.owner.gameObject == g);
            }
        }

        static IEnumerable<GameObject> Subtree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.SelectMany(c => Subtree(c.gameObject)));

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && !x.IsGenericMethod);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a method by name, as Unity sends its messages; false when there is none.</summary>
        internal static bool Call(object target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name);
            // A method whose parameter count differs from the arguments is skipped. So an
            // OnCollisionEnter declared without its Collision parameter is never called here,
            // although Unity does call it.
            if (m == null || m.GetParameters().Length != args.Length) return false;
            ParameterInfo[] ps = m.GetParameters();
            for (int i = 0; i < args.Length; i++)
                if (args[i] is string text && ps[i].ParameterType != typeof(string))
                    args[i] = Convert.ChangeType(text, ps[i].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                errors.Add(e.InnerException);
                Console.WriteLine("Exception in " + target.GetType().Name + "." + name + ": " + e.InnerException);
            }
            return true;
        }

        /// <summary>Sends a message to every component of an object, as SendMessage would.</summary>
        public static void Send(GameObject go, string name, params object[] args)
        {
            foreach (Component c in go.components.ToArray()) Call(c, name, args);
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay, float repeat) =>
            invokes.Add(new Invocation { target = target, method = method, due = Time.time + delay, repeat = repeat });

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine, frame = frameCount };
            routines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { errors.Add(e); Console.WriteLine("Exception in coroutine: " + e); more = false; }
            if (!more) { c.stopped = true; return; }
            // Only WaitForSeconds delays the routine. Any other yielded value, including a nested
            // IEnumerator or WaitForEndOfFrame, resumes it on the next frame, while Unity first
            // runs a yielded routine to its end.
            c.waitUntil = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        internal static Object Clone(Object original)
        {
            var map = new Dictionary<Object, Object>();
            var go = (GameObject)original;
            GameObject copy = CloneTree(go, null, map);
            copy.name = go.name + "(Clone)";
            foreach (Object o in map.Values.ToArray())
                if (o is Component c)
                    for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (f.GetValue(c) is Object r && map.TryGetValue(r, out Object mapped)) f.SetValue(c, mapped);
            if (copy.activeInHierarchy)
                foreach (GameObject g in Subtree(copy).ToArray())
                    if (g.activeInHierarchy) Wake(g);
            return copy;
        }

        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static GameObject CloneTree(GameObject go, Transform parent, Dictionary<Object, Object> map)
        {
            bool was = loading;
            loading = true;
            var copy = new GameObject(go.name);
            loading = was;
            copy.tag = go.tag;
            if (!go.activeSelf) copy.SetActive(false);
            map[go] = copy;
            map[go.transform] = copy.transform;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = go.transform.localPosition;
            copy.transform.localRotation = go.transform.localRotation;
            copy.transform.localScale = go.transform.localScale;
            foreach (Component c in go.components.Skip(1))
            {
                // MemberwiseClone copies fields shallowly, so a copy shares with its original any
                // list, array or other reference that is not a scene object. Unity instead copies
                // serialized fields and does not carry over non-serialized ones.
                var cc = (Component)memberwise.Invoke(c, null);
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in go.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        internal static void Destroy(Object obj, float delay) => doomed.Add((obj, Time.time + delay));

        static void Remove(GameObject go)
        {
            foreach (GameObject g in Subtree(go).ToArray())
            {
                foreach (Component c in g.components.ToArray())
                    if (awoken.Contains(c)) Call(c, "OnDestroy");
                g.destroyed = true;
                objects.Remove(g);
                invokes.RemoveAll(i => i.target.gameObject == g);
                routines.RemoveAll(r => r.owner.gameObject == g);
            }
            go.transform.SetParent(null, false);
        }

        /// <summary>Finds an object of the loaded scene by its name path, e.g. zombie0/head.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            Transform t = objects.FirstOrDefault(g => g.transform.parent == null && g.name == parts[0])?.transform;
            for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
            return t?.gameObject;
        }

        /// <summary>The fingers on the screen from now on; Began and Moved turn Stationary after a frame, Ended lifts.</summary>
        public static void SetTouches(params Touch[] fingers)
        {
            for (int i = 0; i < fingers.Length; i++)
            {
                int id = fingers[i].fingerId;
                int old = Array.FindIndex(Input.touches, t => t.fingerId == id);
                fingers[i].deltaPosition = old >= 0 ? fingers[i].position - Input.touches[old].position : new Vector2(0, 0);
            }
            Input.touches = fingers;
        }

        /// <summary>A physics contact: OnCollisionEnter on both sides, unless the pair ignores each other.</summary>
        public static void Collide(GameObject a, GameObject b)
        {
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            if (ignored.Contains((ca, cb)) || ignored.Contains((cb, ca))) return;
            Send(a, "OnCollisionEnter", new Collision(cb, b));
            Send(b, "OnCollisionEnter", new Collision(ca, a));
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        static void Frame()
        {
            if (pendingScene != null) LoadScene(pendingScene);
            frameCount++;
            // Every frame lasts exactly 1/60 s of game time scaled by timeScale, whatever time
            // really passed on the host, while Unity measures the real time each frame took.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (Action a in nextFrame.ToArray()) { nextFrame.Remove(a); a(); }

            var live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToArray();
            foreach (Component c in live)
                if (Runs(c) && started.Add(c)) Call(c, "Start");
            // FixedUpdate runs exactly once per frame, just before Update, even at timeScale 0.
            // Unity runs it in steps of fixedDeltaTime, which can mean zero or several times per
            // frame, and not at all while time is stopped.
            foreach (string message in new[] { "FixedUpdate", "Update" })
                foreach (Component c in live)
                    if (Runs(c)) Call(c, message);

            foreach (Invocation inv in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToArray())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.repeat > 0f) inv.due += inv.repeat; else invokes.Remove(inv);
                Call(inv.target, inv.method);
            }
            foreach (Coroutine c in routines.ToArray())
                if (!c.stopped && c.frame != frameCount && c.waitUntil <= Time.time) Step(c);
            routines.RemoveAll(c => c.stopped);

            foreach (Component c in live)
                if (Runs(c)) Call(c, "LateUpdate");

            foreach (var d in doomed.Where(d => d.due <= Time.time).ToArray())
            {
                doomed.Remove(d);
                // A destroyed GameObject goes through Remove, which sends OnDestroy. A destroyed
                // component is only detached and gets no OnDestroy, while Unity calls OnDestroy on
                // a destroyed script that had been awoken.
                if (d.obj is GameObject go) Remove(go);
                else if (d.obj is Component comp) { comp.gameObject.components.Remove(comp); comp.destroyed = true; }
            }
            Input.touches = Input.touches.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                .Select(t => { t.phase = TouchPhase.Stationary; t.deltaPosition = new Vector2(0, 0); return t; }).ToArray();
        }

        static bool Runs(Component c) =>
            !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
    }
}
