// Stand-in for the Unity player loop: scenes, activation, messages by name, Invoke, coroutines,
// delayed Destroy and fixed 1/60 s frames. The host (example/) builds the scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances time by exactly this step, so deltaTime is always 1/60 s times
        /// timeScale, whereas Unity's deltaTime follows the real length of each frame.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        /// <summary>Builds the scene of that name; false when the host has no such scene.</summary>
        public static Func<string, bool> SceneBuilder;
        /// <summary>Objects made while this is set are assets (prefabs): never live, only cloned.</summary>
        public static bool MakingAssets;
        public static string SceneName { get; private set; } = "";
        public static bool QuitRequested;
        /// <summary>Runs each frame after Update: physics and other engine systems hook in here.</summary>
        public static event Action BeforeUpdate, AfterUpdate;
        public static event Action<string> Logged;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> toDestroy = new List<(Object, float)>();
        static string pendingScene;
        static bool building;

        internal sealed class Invocation { public MonoBehaviour owner; public string method; public float time; }

        /// <summary>
        /// Number formatting and parsing follow the invariant culture for the whole process here,
        /// whereas a Unity player uses the machine's culture.
        /// </summary>
        static Engine() { CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture; CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; }

        public static IEnumerable<MonoBehaviour> Behaviours() => behaviours.Where(b => !b.destroyed).ToList();
        internal static void Log(string s) { if (Logged != null) Logged(s); else Console.WriteLine(s); }

        /// <summary>Clears everything, statics of the engine included: a new run of the player.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToList()) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); invokes.Clear(); coroutines.Clear(); toDestroy.Clear();
            pendingScene = null; SceneName = ""; QuitRequested = false;
            Time.Reset(); Resources.prefabs.Clear(); Input.Reset();
        }

        /// <summary>Loads a scene now, as the editor opens one: unloads all but DontDestroyOnLoad, then asks the host.</summary>
        public static void LoadScene(string name)
        {
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
            SceneName = name;
            var kept = new HashSet<GameObject>(objects);
            building = true;
            bool ok;
            try { ok = SceneBuilder != null && SceneBuilder(name); }
            finally { building = false; }
            if (!ok) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the build."); return; }
            foreach (var g in objects.Where(g => g.transform.parent == null && !kept.Contains(g)).ToList())
                if (g.activeInHierarchy) Activate(g);
        }
        internal static void RequestScene(string name) => pendingScene = name;
        /// <summary>True when the host can build that scene.</summary>
        public static Func<string, bool> HasScene = _ => true;

        public static void Tick(int frames = 1)
        {
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        static void Frame()
        {
            Time.Advance(FrameTime);
            BeforeUpdate?.Invoke();
            foreach (var b in Behaviours())
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
            foreach (var b in Behaviours())
                if (b.started && b.isActiveAndEnabled) Call(b, "Update");
            RunInvokes();
            RunCoroutines();
            AfterUpdate?.Invoke();
            foreach (var d in toDestroy.Where(d => d.time <= Time.time).ToList()) { toDestroy.Remove(d); DestroyNow(d.obj); }
            Input.EndFrame();
            PlayerPrefs.Flush();
            if (pendingScene != null)
            {
                string s = pendingScene; pendingScene = null;
                Debug.Log("LoadLevel " + s);
                if (HasScene(s)) LoadScene(s);
                else Debug.LogError("Scene '" + s + "' couldn't be loaded: it is not in the build.");
            }
        }

        // ---- lifecycle ----
        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb && !c.gameObject.isAsset)
            {
                behaviours.Add(mb);
                if (!building && c.gameObject.activeInHierarchy) Wake(mb);
            }
        }
        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }
        internal static void Activate(GameObject go)
        {
            if (building || go.isAsset) return;
            foreach (var c in go.components.ToList())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour mb) Wake(mb);
                else if (c is Animator a) a.OnActivate();
            }
            foreach (var t in go.transform.children.ToList()) if (t.gameObject.activeInHierarchy) Activate(t.gameObject);
        }
        internal static void Deactivate(GameObject go)
        {
            if (building || go.isAsset) return;
            foreach (var c in go.components.ToList())
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled) Call(mb, "OnDisable");
                    foreach (var co in coroutines) if (co.owner == mb) co.done = true;
                }
            foreach (var t in go.transform.children.ToList()) if (t.gameObject.activeSelf) Deactivate(t.gameObject);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            toDestroy.Add((obj, Time.time + t));
        }
        static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (var t in go.transform.children.ToList()) DestroyNow(t.gameObject);
                foreach (var c in go.components.ToList()) DestroyComponent(c, false);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c) DestroyComponent(c, true);
            else obj.destroyed = true;
        }
        static void DestroyComponent(Component c, bool alone)
        {
            if (c is MonoBehaviour mb)
            {
                if (alone && mb.awoken && mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                if (mb.awoken) Call(mb, "OnDestroy");
                behaviours.Remove(mb);
                invokes.RemoveAll(i => i.owner == mb);
                foreach (var co in coroutines) if (co.owner == mb) co.done = true;
            }
            c.destroyed = true;
            // Destroying a Transform on its own only flags it and leaves it in the list, with no
            // message; Unity refuses to destroy a Transform and logs an error.
            if (alone && !(c is Transform)) c.gameObject.components.Remove(c);
        }

        internal static GameObject GetGameObject(Object o) => o as GameObject ?? (o as Component)?.gameObject;

        // ---- Instantiate: clones a GameObject with its children; references inside point at the clone ----
        internal static Object Clone(Object original, Transform parent, Vector3? position)
        {
            GameObject src = GetGameObject(original);
            if (src == null) throw new ArgumentException("Instantiate of " + original);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building, wasAssets = MakingAssets;
            building = true; MakingAssets = false;
            GameObject copy;
            try
            {
                copy = CloneTree(src, map);
                copy.name = src.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) copy.transform.position = position.Value;
            }
            finally { building = wasBuilding; MakingAssets = wasAssets; }
            if (copy.activeInHierarchy) Activate(copy);
            return original is GameObject ? copy : (Object)map[original];
        }
        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeSelf_ = src.activeSelf_;
            map[src] = go;
            var t = go.transform;
            t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
            map[src.transform] = t;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject_ = go;
                go.components.Add(n);
                map[c] = n;
                Added(n);
            }
            foreach (var child in src.transform.children)
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.SetParent(t, false);
            }
            return go;
        }
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] Fields(Type type, Type stop)
        {
            if (fieldCache.TryGetValue(type, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != stop; t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return fieldCache[type] = list.ToArray();
        }
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            Type stop = src is Component ? typeof(Component) : typeof(object);
            // Every instance field is copied, including private ones without SerializeField, and
            // only readonly fields of components are left as the constructor set them. A field
            // whose type is not an array, a List or marked Serializable, a Dictionary for one,
            // ends up sharing the source's object. Unity's Instantiate copies only serialized
            // fields and leaves the rest as the clone's constructor set them.
            foreach (var f in Fields(src.GetType(), stop))
                if (!f.IsInitOnly || !(src is Component)) f.SetValue(dst, Remap(f.GetValue(src), map));
        }
        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out var m)) return m;
            if (v is Object) return v;
            if (v is Array arr)
            {
                var a = (Array)arr.Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Remap(arr.GetValue(i), map), i);
                return a;
            }
            var type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) l.Add(Remap(e, map));
                return l;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate))
            {
                var n = Activator.CreateInstance(type, true);
                map[v] = n;
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }

        // ---- messages by name, on private methods of the class and its bases too ----
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var m)) return m;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !list.Any(y => y.GetBaseDefinition() == x)));
            return methodCache[(type, name)] = list.ToArray();
        }
        public static bool HasMethod(MonoBehaviour target, string name) => Methods(target.GetType(), name).Length > 0;
        /// <summary>Calls a method by name with no or one argument; returns its result, or null when the class has no such method.</summary>
        public static object Invoke(MonoBehaviour target, string name, object arg)
        {
            var ms = Methods(target.GetType(), name);
            if (ms.Length == 0) return null;
            var m = ms.FirstOrDefault(x => x.GetParameters().Length == (arg == null ? 0 : 1)) ?? ms[0];
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { ConvertArg(arg, ps[0]) };
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
        static object ConvertArg(object arg, ParameterInfo p)
        {
            if (arg == null) return p.HasDefaultValue ? p.DefaultValue : (p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null);
            if (p.ParameterType.IsInstanceOfType(arg)) return arg;
            return Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture);
        }
        internal static void Call(MonoBehaviour b, string name) => Send(b, name, null);
        /// <summary>
        /// A message that no component answers is dropped silently here, and an inactive object
        /// still receives it; Unity's SendMessage logs an error for a missing receiver under its
        /// default option and sends nothing to inactive objects.
        /// </summary>
        internal static void SendMessage(GameObject go, string method, object value)
        {
            foreach (var c in go.components.ToList())
                if (c is MonoBehaviour mb) Send(mb, method, value);
        }
        // As in Unity, an exception in a script is logged and the frame goes on.
        static void Send(MonoBehaviour b, string name, object value)
        {
            if (b.destroyed) return;
            try
            {
                var r = Invoke(b, name, value);
                if (r is IEnumerator e) StartCoroutine(b, e, name);
            }
            catch (Exception e) { LogException(e); }
        }
        public static void LogException(Exception e)
            => Log("exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour b, string method, float time)
            => invokes.Add(new Invocation { owner = b, method = method, time = Time.time + Math.Max(time, 0f) });
        static void RunInvokes()
        {
            foreach (var inv in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
            {
                if (!invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                // A method name the class lacks makes this call do nothing, where Unity's Invoke
                // logs that the method couldn't be called.
                if (!inv.owner.destroyed) Call(inv.owner, inv.method);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            // Nothing checks that the owner's object is active, so a coroutine starts and keeps
            // stepping on an inactive object here, while Unity refuses to start it and logs an
            // error.
            var c = new Coroutine { owner = owner, name = name };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }
        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.waitFor != null ? !c.waitFor.done : Time.time < c.waitScaled) continue;
                Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }
        static void Step(Coroutine c)
        {
            c.waitFor = null; c.waitScaled = float.NegativeInfinity;
            while (!c.done && c.stack.Count > 0)
            {
                if (c.owner.destroyed) { c.done = true; break; }
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); c.done = true; break; }
                if (!more) { c.stack.Pop(); continue; }
                switch (top.Current)
                {
                    case WaitForSeconds w: c.waitScaled = Time.time + w.seconds; return;
                    case Coroutine other: c.waitFor = other; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    default: return;
                }
            }
            c.done = true;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// No smoothing is done: this always equals deltaTime, unlike Unity's smoothed value.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale; unscaledDeltaTime = dt;
            time += deltaTime; unscaledTime += dt;
        }
        internal static void Reset() { timeScale = 1f; time = deltaTime = unscaledTime = unscaledDeltaTime = 0f; }
    }
}
