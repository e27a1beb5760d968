// Part of the stand-in for the Unity engine: the host API, the frame loop, lifecycle, messages, coroutines, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // the field and type flags Unity's serializer follows

namespace UnityEngine {
    /// <summary>What the host (the start program or a test) drives: scene building, frames, input, settings.</summary>
    public static class EngineHost {
        /// <summary>Builds the scene's objects; used by LoadScene() and SceneManager.LoadScene.</summary>
        public static Action SceneBuilder;
        /// <summary>Exceptions thrown from scripts' callbacks and coroutines (each also written to stderr).</summary>
        public static List<Exception> Errors { get; } = new List<Exception>();

        /// <summary>The PlayerPrefs file; setting it (re)loads the prefs from it.</summary>
        public static string PrefsPath { set { PlayerPrefs.Load(value); } }
        static string persistentPath;
        /// <summary>Application.persistentDataPath (default: "data" under the current directory).</summary>
        public static string PersistentDataPath {
            // When no path is set, the data folder is "data" under the current directory; Unity
            // instead gives Application.persistentDataPath a per-platform user-data folder that
            // scripts cannot choose.
            get { return persistentPath ?? Path.Combine(Directory.GetCurrentDirectory(), "data"); }
            set { persistentPath = value; }
        }

        // ---- state ----
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Component> startQueue = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static bool holding, sceneLoadPending, needCompact;
        static int orderCounter;
        internal static double time, unscaledTime, fixedAccum;
        internal static float timeScale = 1f, frameDelta, unscaledFrameDelta;
        /// <summary>
        /// The fixed step is a constant 0.02 s here, while Unity lets scripts change
        /// Time.fixedDeltaTime at run time.
        /// </summary>
        internal const float fixedDeltaTime = 0.02f;
        internal static bool inFixed;
        // Set by Application.OpenURL: the next frame begins with the game paused and resumed.
        internal static bool urlOpened;
        internal static int frameCount;
        static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), downKeys = new HashSet<KeyCode>();
        static HashSet<int> pendingMouse = new HashSet<int>(), downMouse = new HashSet<int>();

        class InvokeEntry {
            public MonoBehaviour owner;
            public string name;
            public double at;
            public bool cancelled;
        }

        // ---- public API ----

        /// <summary>Destroys every object at once (no callbacks), drops coroutines, invokes and input, rewinds time.</summary>
        public static void Reset() {
            foreach (var g in objects) {
                g.destroyed = true;
                foreach (var c in g.comps) c.destroyed = true;
            }
            foreach (var c in components) c.destroyed = true;
            objects.Clear(); components.Clear(); startQueue.Clear(); coroutines.Clear(); invokes.Clear();
            destroyQueue.Clear();
            holding = sceneLoadPending = needCompact = urlOpened = false;
            time = unscaledTime = fixedAccum = 0;
            timeScale = 1f; frameDelta = unscaledFrameDelta = 0; frameCount = 0; inFixed = false;
            pendingKeys.Clear(); downKeys.Clear(); pendingMouse.Clear(); downMouse.Clear();
            Physics2D.ResetState();
            Errors.Clear();
        }

        /// <summary>Runs SceneBuilder with lifecycle held, then Awake and OnEnable component by component in creation order.</summary>
        public static void LoadScene() {
            holding = true;
            try {
                if (SceneBuilder != null) SceneBuilder();
            } finally {
                holding = false;
            }
            foreach (var c in components.ToArray())
                if (!c.destroyed && IsLive(c.go)) Activate(c);
        }

        /// <summary>One frame of 1/60 s unscaled time.</summary>
        public static void Frame() {
            if (urlOpened) {
                urlOpened = false;
                Pause(true);
                Pause(false);
            }
            frameCount++;
            // Every frame advances exactly 1/60 s of unscaled time, whatever the wall-clock time.
            // Unity instead measures each real frame's duration for deltaTime and
            // unscaledDeltaTime.
            unscaledFrameDelta = 1f / 60f;
            unscaledTime += 1.0 / 60.0;
            frameDelta = unscaledFrameDelta * timeScale;
            time += frameDelta;
            var k = downKeys; downKeys = pendingKeys; pendingKeys = k; pendingKeys.Clear();
            var m = downMouse; downMouse = pendingMouse; pendingMouse = m; pendingMouse.Clear();

            RunStarts();
            fixedAccum += frameDelta;
            // This loop sets no cap on fixed steps per frame, so a large timeScale runs as many
            // FixedUpdate and physics steps as the accumulated time allows. Unity limits the time
            // fed to fixed steps in one frame by Time.maximumDeltaTime.
            while (fixedAccum + 1e-7 >= fixedDeltaTime) {
                fixedAccum -= fixedDeltaTime;
                inFixed = true;
                try {
                    Broadcast("FixedUpdate");
                    Physics2D.Step(fixedDeltaTime);
                } finally {
                    inFixed = false;
                }
                RunStarts();
            }
            RunStarts();
            Broadcast("Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (var c in components.ToArray())
                if (c.enabledLive && !c.destroyed) c.EngineTick(frameDelta);
            Broadcast("LateUpdate");
            Renderer.UpdateVisibility(components);
            RunCoroutines(true);
            EndOfFrame();
            downKeys.Clear();
            downMouse.Clear();
        }

        public static void Run(float seconds) {
            int n = (int)Math.Round(seconds * 60.0);
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>The key is down during the next frame only.</summary>
        public static void KeyDown(KeyCode key) { pendingKeys.Add(key); }
        /// <summary>The mouse button (0 = tap) is down during the next frame only.</summary>
        public static void MouseDown(int button) { pendingMouse.Add(button); }

        /// <summary>OnApplicationPause(paused) on the scripts of active objects.</summary>
        public static void Pause(bool paused) { CallScripts("OnApplicationPause", paused, true); }

        /// <summary>The player leaves the game: Pause(true), OnApplicationQuit, then every object destroyed (OnDisable, OnDestroy).</summary>
        public static void Quit() {
            Pause(true);
            CallScripts("OnApplicationQuit");
            foreach (var g in Roots) DestroyNow(g);
        }

        // Calls the method on the awoken scripts of active objects.
        static void CallScripts(string method, object arg = null, bool withArg = false) {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour && c.awoken && !c.destroyed && IsLive(c.go)) Call(c, method, arg, withArg);
        }

        /// <summary>Root objects of the scene (DontDestroyOnLoad ones too), creation order; no prefabs, no destroyed.</summary>
        public static List<GameObject> Roots {
            get {
                var l = new List<GameObject>();
                foreach (var g in objects) if (!g.destroyed && !g.prefab && g.transform.par == null) l.Add(g);
                return l;
            }
        }

        /// <summary>Makes go and its children an asset: out of the scene, no lifecycle, not found.</summary>
        public static void MakePrefab(GameObject go) {
            foreach (var g in go.Subtree(true)) {
                g.prefab = true;
                foreach (var c in g.comps) {
                    c.enabledLive = false;
                    if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
                }
            }
        }

        // ---- registry ----
        internal static int NextOrder() { return ++orderCounter; }
        internal static void RegisterObject(GameObject g) { objects.Add(g); }

        internal static bool IsLive(GameObject g) {
            return (object)g != null && !g.destroyed && !g.prefab && g.activeInHierarchy;
        }

        internal static IEnumerable<GameObject> LiveObjects() {
            foreach (var g in objects.ToArray()) if (IsLive(g)) yield return g;
        }

        /// <summary>The live components of a component type.</summary>
        internal static List<Object> FindLive(Type type) {
            var l = new List<Object>();
            foreach (var g in LiveObjects())
                foreach (var c in g.comps) if (type.IsInstanceOfType(c) && !c.destroyed) l.Add(c);
            return l;
        }

        internal static GameObject FindObject(string name) {
            foreach (var g in LiveObjects()) if (g.name == name) return g;
            return null;
        }

        internal static IEnumerable<T> LiveComponents<T>() where T : Component {
            foreach (var c in components.ToArray())
                if (c is T t && !c.destroyed && c.enabledLive) yield return t;
        }

        internal static Component AddComponent(GameObject go, Type type) {
            if (go.destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (type == typeof(Transform)) return go.transform;
            if (type == typeof(RectTransform)) return go.transform as RectTransform ?? ReplaceTransform(go);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != type && go.GetComponent(req.m_Type0) == null) AddComponent(go, req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            c.order = NextOrder();
            go.comps.Add(c);
            components.Add(c);
            if (!holding && IsLive(go)) Activate(c);
            return c;
        }

        internal static void RegisterClonedComponent(Component c) { components.Add(c); }

        internal static RectTransform ReplaceTransform(GameObject g) {
            var old = g.transform;
            var rt = new RectTransform();
            rt.go = g; rt.order = old.order;
            rt.lp = old.lp; rt.lr = old.lr; rt.ls = old.ls;
            rt.par = old.par; rt.kids = old.kids;
            if (old.par != null) old.par.kids[old.par.kids.IndexOf(old)] = rt;
            foreach (var k in rt.kids) k.par = rt;
            g.comps[0] = rt;
            old.destroyed = true;
            return rt;
        }

        // ---- lifecycle ----
        internal static void SyncTree(GameObject root) {
            if (holding || root.destroyed) return;
            foreach (var g in root.Subtree(true)) {
                if (g.destroyed || g.prefab) continue;
                bool live = IsLive(g);
                foreach (var c in g.comps.ToArray()) {
                    if (c.destroyed || c.go != g || c is Transform) continue;
                    if (live) {
                        if (!IsLive(g)) break;
                        Activate(c);
                    } else {
                        Deactivate(c, true);
                    }
                }
            }
        }

        static void Activate(Component c) {
            if (c.destroyed || holding || c is Transform) return;
            if (!c.awoken) {
                c.awoken = true;
                if (c is MonoBehaviour) Call(c, "Awake");
                if (c.destroyed || !IsLive(c.go)) return;
            }
            if (c.EnabledFlag && !c.enabledLive) {
                c.enabledLive = true;
                c.EngineEnable();
                if (c is MonoBehaviour) {
                    Call(c, "OnEnable");
                    if (!c.started && !c.startQueued) { c.startQueued = true; startQueue.Add(c); }
                }
            }
        }

        static void Deactivate(Component c, bool objectGone) {
            if (c.enabledLive) {
                c.enabledLive = false;
                if (c is MonoBehaviour) Call(c, "OnDisable");
                c.EngineDisable();
            }
            if (objectGone && c is MonoBehaviour mb) StopCoroutines(mb, x => true);
        }

        internal static void EnabledChanged(Behaviour b) {
            if (holding || b.go == null || b.destroyed || !b.awoken || !IsLive(b.go)) return;
            if (b.m_Enabled) Activate(b); else Deactivate(b, false);
        }

        static void RunStarts() {
            while (startQueue.Count > 0) {
                var list = startQueue.ToArray();
                startQueue.Clear();
                foreach (var c in list) {
                    c.startQueued = false;
                    if (c.destroyed || c.started || !c.enabledLive) continue;
                    c.started = true;
                    Call(c, "Start");
                }
            }
        }

        static void Broadcast(string method) {
            foreach (var c in components.ToArray())
                if (c.enabledLive && c.started && !c.destroyed && c is MonoBehaviour) Call(c, method);
        }

        // ---- messages ----
        sealed class Msg {
            public MethodInfo method;
            public int paramCount;
        }
        static readonly Dictionary<(Type, string, int), Msg> msgCache = new Dictionary<(Type, string, int), Msg>();

        static Msg FindMsg(Type type, string name, int argCount) {
            var key = (type, name, argCount);
            if (msgCache.TryGetValue(key, out var msg)) return msg;
            MethodInfo exact = null, fallback = null;
            for (var t = type; t != null && t != typeof(object) && exact == null; t = t.BaseType) {
                foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == argCount) { exact = m; break; }
                    if (n == 0 && argCount == 1 && fallback == null) fallback = m;
                }
            }
            var found = exact ?? fallback;
            msg = found == null ? null : new Msg { method = found, paramCount = found.GetParameters().Length };
            msgCache[key] = msg;
            return msg;
        }

        /// <summary>A method by name on any access level, searched up the class chain (cached).</summary>
        internal static MethodInfo FindMethod(Type type, string name, int argCount) {
            var m = FindMsg(type, name, argCount);
            return m == null ? null : m.method;
        }

        internal static void Call(Component c, string method, object arg = null, bool withArg = false) {
            var msg = FindMsg(c.GetType(), method, withArg ? 1 : 0);
            if (msg != null) Invoke(c, msg, arg);
        }

        static void Invoke(Component c, Msg msg, object arg) {
            try {
                object r = msg.method.Invoke(c, msg.paramCount == 0 ? null : new[] { arg });
                if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, msg.method.Name);
            } catch (Exception e) {
                Report(e);
            }
        }

        internal static void Report(Exception e) {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            // Unity logs a script's exception to the console and continues. This stub does the
            // same on stderr and also keeps the unwrapped exception in Errors.
            Errors.Add(e);
            Console.Error.WriteLine("Exception: " + e);
        }

        /// <summary>Calls the parameterless method on every script of an active object.</summary>
        internal static void SendMessageTo(GameObject g, string method) {
            if (!IsLive(g)) return;
            foreach (var c in g.comps.ToArray()) {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                var msg = FindMsg(c.GetType(), method, 0);
                if (msg != null) Invoke(c, msg, null);
            }
        }

        /// <summary>Calls a message on the enabled scripts of an active object (physics and visibility events).</summary>
        internal static void SendEvent(GameObject g, string method, object arg, bool withArg) {
            if (!IsLive(g)) return;
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour && c.enabledLive && !c.destroyed) Call(c, method, arg, withArg);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name) {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.destroyed || !IsLive(owner.go)) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, methodName = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co) {
            while (!co.done) {
                var top = co.stack.Peek();
                bool moved;
                try {
                    moved = top.MoveNext();
                } catch (Exception e) {
                    Report(e);
                    co.done = true;
                    return;
                }
                if (co.done) return;
                if (!moved) {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                co.afterFrame = frameCount;
                co.waitFor = null;
                switch (y) {
                    case null:
                        co.waitKind = 0; return;
                    case WaitForSeconds ws:
                        co.waitKind = 1; co.until = time + ws.seconds; return;
                    case WaitForEndOfFrame _:
                        co.waitKind = 2; return;
                    case Coroutine other:
                        if (other.done) continue;
                        co.waitKind = 3; co.waitFor = other;
                        (other.waiters ?? (other.waiters = new List<Coroutine>())).Add(co);
                        return;
                    case IEnumerator nested:
                        co.stack.Push(nested); continue;
                    default:
                        // Any yielded value of another type resumes on the next frame. In Unity,
                        // yielding WaitForFixedUpdate resumes only after the next physics step.
                        co.waitKind = 0; return;
                }
            }
        }

        static void Finish(Coroutine co) {
            co.done = true;
            if (co.waiters == null) return;
            foreach (var w in co.waiters.ToArray())
                if (!w.done && w.waitKind == 3 && w.waitFor == co && !w.owner.destroyed && IsLive(w.owner.go)) Step(w);
        }

        static void RunCoroutines(bool endOfFrame) {
            foreach (var co in coroutines.ToArray()) {
                if (co.done) continue;
                if (co.owner.destroyed || !IsLive(co.owner.go)) { co.done = true; continue; }
                switch (co.waitKind) {
                    case 0: if (!endOfFrame && frameCount > co.afterFrame) Step(co); break;
                    case 1: if (!endOfFrame && frameCount > co.afterFrame && time + 1e-6 >= co.until) Step(co); break;
                    case 2: if (endOfFrame) Step(co); break;
                    case 3: if (!endOfFrame && co.waitFor.done) Step(co); break;
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match) {
            foreach (var co in coroutines) if (co.owner == (object)owner && !co.done && match(co)) co.done = true;
        }

        // ---- invokes ----
        internal static void AddInvoke(MonoBehaviour owner, string name, float delay) {
            invokes.Add(new InvokeEntry { owner = owner, name = name, at = time + delay });
        }

        static void RunInvokes() {
            var due = invokes.FindAll(e => !e.cancelled && time + 1e-6 >= e.at);
            due.Sort((a, b) => a.at.CompareTo(b.at));
            foreach (var e in due) {
                e.cancelled = true;
                if (e.owner.destroyed) continue;
                var msg = FindMsg(e.owner.GetType(), e.name, 0);
                if (msg == null || msg.paramCount != 0) {
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
                    continue;
                }
                Invoke(e.owner, msg, null);
            }
            invokes.RemoveAll(e => e.cancelled);
        }

        // ---- destroy and scenes ----
        internal static void QueueDestroy(Object obj) {
            if ((object)obj == null || obj.destroyed) return;
            destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj) {
            if (obj.destroyed) return;
            if (obj is GameObject g) {
                var sub = g.Subtree(true);
                foreach (var x in sub) foreach (var c in x.comps.ToArray()) Deactivate(c, true);
                foreach (var x in sub)
                    foreach (var c in x.comps.ToArray())
                        if (c.awoken && !c.destroyed && c is MonoBehaviour) Call(c, "OnDestroy");
                foreach (var x in sub) {
                    foreach (var c in x.comps) c.destroyed = true;
                    x.destroyed = true;
                }
                if (g.transform.par != null) g.transform.par.kids.Remove(g.transform);
                needCompact = true;
            } else if (obj is Component comp) {
                Deactivate(comp, true);
                if (comp.awoken && comp is MonoBehaviour) Call(comp, "OnDestroy");
                comp.destroyed = true;
                if (comp.go != null) comp.go.comps.Remove(comp);
                needCompact = true;
            } else {
                obj.destroyed = true;
            }
        }

        static void Compact() {
            if (!needCompact) return;
            needCompact = false;
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        internal static void MarkDontDestroy(Object target) {
            GameObject g = target as GameObject ?? ((Component)target).go;
            if (g.transform.par != null) {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            g.dontDestroy = true;
        }

        internal static void RequestSceneLoad() { sceneLoadPending = true; }

        static void EndOfFrame() {
            while (destroyQueue.Count > 0) {
                var list = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            Compact();
            if (sceneLoadPending) {
                sceneLoadPending = false;
                foreach (var root in Roots) if (!root.dontDestroy) DestroyNow(root);
                while (destroyQueue.Count > 0) {
                    var list = destroyQueue.ToArray();
                    destroyQueue.Clear();
                    foreach (var o in list) DestroyNow(o);
                }
                objects.RemoveAll(o => o.prefab);
                components.RemoveAll(c => c.go != null && c.go.prefab);
                needCompact = true;
                Compact();
                LoadScene();
            }
        }

        // ---- input ----
        internal static bool IsKeyDown(KeyCode k) { return downKeys.Contains(k); }
        internal static bool IsMouseDown(int b) { return downMouse.Contains(b); }
    }

    public class MissingReferenceException : Exception {
        public MissingReferenceException(string message) : base(message) { }
    }

    /// <summary>Instantiate: copies of objects with their children and components, references inside remapped.</summary>
    static class Cloner {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, bool hasPos, Vector3 pos, Quaternion rot) {
            if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(src, null, map, pairs);
            root.name = src.name + "(Clone)";
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            Transform st = src.transform, t = root.transform;
            t.lp = st.position; t.lr = st.rotation;
            if (hasPos) { t.position = pos; t.rotation = rot; }
            EngineHost.SyncTree(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parentClone, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs) {
            var g = new GameObject(src.name);
            g.tag = src.tag;
            g.activeFlag = src.activeFlag;
            map[src] = g;
            Transform st = src.transform, dt = g.transform;
            if (st is RectTransform) dt = EngineHost.ReplaceTransform(g);
            dt.lp = st.lp; dt.lr = st.lr; dt.ls = st.ls;
            map[st] = dt;
            pairs.Add(new KeyValuePair<Component, Component>(st, dt));
            if (parentClone != null) { dt.par = parentClone; parentClone.kids.Add(dt); }
            foreach (var c in src.comps) {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                n.order = EngineHost.NextOrder();
                g.comps.Add(n);
                EngineHost.RegisterClonedComponent(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (var k in st.kids) CloneTree(k.go, dt, map, pairs);
            return g;
        }

        /// <summary>Instance fields down to the engine's bookkeeping classes (Object, Component, Transform).</summary>
        static FieldInfo[] FieldsOf(Type type) {
            if (fieldCache.TryGetValue(type, out var fs)) return fs;
            var l = new List<FieldInfo>();
            // Every instance field not marked NonSerialized is copied here, private ones without
            // SerializeField included. Unity's Instantiate copies only serialized fields (public
            // or SerializeField), and the clone's other fields keep the values from its own
            // construction.
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if ((f.Attributes & FieldAttributes.NotSerialized) == 0) l.Add(f);
            return fieldCache[type] = l.ToArray();
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map) {
            foreach (var f in FieldsOf(src.GetType())) f.SetValue(dst, Map(f.GetValue(src), map, 0));
        }

        static bool IsFramework(Type t) {
            string n = t.Assembly.GetName().Name;
            return n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard";
        }

        static object Map(object v, Dictionary<object, object> map, int depth) {
            if (v == null) return null;
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate || v is Type) return v;
            if (v is Object uo) return map.TryGetValue(uo, out var mapped) ? mapped : uo;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array arr) {
                var n = (Array)arr.Clone();
                map[v] = n;
                Type et = t.GetElementType();
                if (arr.Rank == 1 && !et.IsValueType && et != typeof(string))
                    for (int i = 0; i < n.Length; i++) n.SetValue(Map(arr.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (t.IsGenericType) {
                var gd = t.GetGenericTypeDefinition();
                if (gd == typeof(List<>)) {
                    var n = (IList)Activator.CreateInstance(t);
                    map[v] = n;
                    foreach (var e in (IList)v) n.Add(Map(e, map, depth + 1));
                    return n;
                }
                // Dictionaries and HashSets are deep-copied into the clone here. Unity's
                // serializer does not serialize these types, so Instantiate in Unity does not
                // carry their contents over.
                if (gd == typeof(Dictionary<,>)) {
                    var n = (IDictionary)Activator.CreateInstance(t);
                    map[v] = n;
                    foreach (DictionaryEntry e in (IDictionary)v) n[Map(e.Key, map, depth + 1)] = Map(e.Value, map, depth + 1);
                    return n;
                }
                if (gd == typeof(HashSet<>)) {
                    var n = Activator.CreateInstance(t);
                    map[v] = n;
                    var add = t.GetMethod("Add");
                    foreach (var e in (IEnumerable)v) add.Invoke(n, new[] { Map(e, map, depth + 1) });
                    return n;
                }
            }
            if (depth < 8 && t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && !IsFramework(t)) {
                var n = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = n;
                for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (var f in bt.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        f.SetValue(n, Map(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }
    }
}
