// Part of the stand-in for the Unity engine: Object, Component, Behaviour, MonoBehaviour, GameObject, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get { return objName; } set { objName = value; } }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b) {
            if ((object)a == null && (object)b == null) return true;
            if ((object)b == null) return a.destroyed;
            if ((object)a == null) return b.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) {
            if (o == null) return IsNull(this);
            return o is Object ob && this == ob;
        }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { EngineHost.QueueDestroy(obj); }
        public static void DontDestroyOnLoad(Object target) { EngineHost.MarkDontDestroy(target); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, false, Vector3.zero, Quaternion.identity); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            return (T)Cloner.Clone(original, true, position, rotation);
        }

        public static Object FindObjectOfType(Type type) {
            foreach (var o in EngineHost.FindLive(type)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object {
            var l = EngineHost.FindLive(typeof(T));
            var r = new T[l.Count];
            for (int i = 0; i < r.Length; i++) r[i] = (T)l[i];
            return r;
        }
    }

    public class Component : Object {
        internal GameObject go;
        internal int order;
        internal bool awoken, enabledLive, started, startQueued;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go == null ? null : go.transform; } }
        /// <summary>
        /// Only the getter is overridden, so assigning name on a component stores it in the
        /// component's own field and leaves the GameObject's name unchanged, while reading still
        /// returns the GameObject's name; Unity renames the GameObject.
        /// </summary>
        public override string name { get { return go != null ? go.name : base.name; } }
        internal virtual bool EnabledFlag { get { return true; } }
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }
        internal virtual void EngineTick(float dt) { }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component {
        [SerializeField] internal bool m_Enabled = true;
        internal override bool EnabledFlag { get { return m_Enabled; } }
        public bool enabled {
            get { return m_Enabled; }
            set { if (m_Enabled != value) { m_Enabled = value; EngineHost.EnabledChanged(this); } }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && go != null && EngineHost.IsLive(go); } }
    }

    public class MonoBehaviour : Behaviour {
        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName, object value = null) {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return EngineHost.StartCoroutine(this, (IEnumerator)m.Invoke(this, value == null ? null : new[] { value }), methodName);
        }
        public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, c => c.methodName == methodName); }
        public void StopCoroutine(Coroutine routine) { EngineHost.StopCoroutines(this, c => c == routine); }
        public void StopAllCoroutines() { EngineHost.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time); }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeFlag = true, prefab, dontDestroy;
        string tagValue = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) {
            this.name = name;
            var t = new Transform();
            t.go = this;
            t.order = EngineHost.NextOrder();
            comps.Add(t);
            EngineHost.RegisterObject(this);
        }

        public Transform transform { get { return (Transform)comps[0]; } }
        public GameObject gameObject { get { return this; } }
        public string tag {
            get { return tagValue; }
            // Any string is accepted as a tag, and null or empty becomes "Untagged"; Unity throws
            // for a tag that is not defined in the project.
            set { tagValue = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }
        public bool CompareTag(string t) { return tagValue == t; }
        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy {
            get { return activeFlag && (transform.par == null || transform.par.go.activeInHierarchy); }
        }
        public void SetActive(bool value) {
            if (activeFlag == value) return;
            activeFlag = value;
            EngineHost.SyncTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return EngineHost.AddComponent(this, type); }

        public T GetComponent<T>() {
            foreach (var c in comps) if (c is T t && !c.destroyed) return t;
            return default(T);
        }
        public Component GetComponent(Type type) {
            foreach (var c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() {
            var l = new List<T>();
            foreach (var c in comps) if (c is T t && !c.destroyed) l.Add(t);
            return l.ToArray();
        }
        public Component[] GetComponents(Type type) {
            var l = new List<Component>();
            foreach (var c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) l.Add(c);
            return l.ToArray();
        }

        void Collect(List<GameObject> list, bool includeInactive) {
            if (!includeInactive && !activeInHierarchy) return;
            list.Add(this);
            foreach (var k in transform.kids.ToArray()) k.go.Collect(list, includeInactive);
        }
        internal List<GameObject> Subtree(bool includeInactive) {
            var l = new List<GameObject>();
            Collect(l, includeInactive);
            return l;
        }
        public T GetComponentInChildren<T>(bool includeInactive) {
            foreach (var g in Subtree(includeInactive)) { var c = g.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive) {
            var l = new List<T>();
            foreach (var g in Subtree(includeInactive)) l.AddRange(g.GetComponents<T>());
            return l.ToArray();
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) {
            var l = new List<Component>();
            foreach (var g in Subtree(includeInactive)) l.AddRange(g.GetComponents(type));
            return l.ToArray();
        }

        public static GameObject Find(string name) { return EngineHost.FindObject(name); }
    }

    public class Transform : Component, IEnumerable {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        internal Transform par;
        internal List<Transform> kids = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { set { lr = Quaternion.Euler(value); } }
        /// <summary>World position: parent position + parent lossyScale * localPosition (rotation is not applied).</summary>
        public Vector3 position {
            get { return par == null ? lp : par.position + Vector3.Scale(par.lossyScale, lp); }
            set {
                if (par == null) { lp = value; return; }
                Vector3 s = par.lossyScale, d = value - par.position;
                lp = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
            }
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
        public Quaternion rotation {
            get { return par == null ? lr : par.rotation * lr; }
            set { lr = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
        }
        /// <summary>
        /// Scales multiply component-wise without regard to rotation; Unity's lossyScale takes
        /// rotated parents into account.
        /// </summary>
        public Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }

        public Transform parent { get { return par; } set { SetParent(value, true); } }
        public int childCount { get { return kids.Count; } }
        public Transform GetChild(int index) { return kids[index]; }
        public void SetParent(Transform p, bool worldPositionStays) {
            if (p == par) return;
            for (var t = p; t != null; t = t.par) if (t == this) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            if (par != null) par.kids.Remove(this);
            par = p;
            if (p != null) {
                p.kids.Add(this);
                if (p.go.prefab != go.prefab) foreach (var g in go.Subtree(true)) g.prefab = p.go.prefab;
            }
            if (worldPositionStays) {
                Vector3 s = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
                position = wp;
                rotation = wr;
            }
            EngineHost.SyncTree(go);
        }
        /// <summary>By name among the children, "a/b" for a path; inactive children are found too.</summary>
        public Transform Find(string name) {
            Transform t = this;
            foreach (var part in name.Split('/')) {
                if (part.Length == 0) continue;
                Transform found = null;
                foreach (var k in t.kids) if (k.go.name == part) { found = k; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }
        public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }
    }

    /// <summary>A UI transform: anchoredPosition is the local position's x/y.</summary>
    public sealed class RectTransform : Transform {
        internal RectTransform() { }
        public Vector2 anchoredPosition { get { return new Vector2(lp.x, lp.y); } set { lp = new Vector3(value.x, value.y, lp.z); } }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction {
    }

    /// <summary>A running coroutine: a stack of enumerators (nested IEnumerators) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int waitKind; // 0 next frame, 1 game time, 2 end of frame, 3 another coroutine
        internal int afterFrame;
        internal double until;
        internal Coroutine waitFor;
        internal List<Coroutine> waiters;
        internal Coroutine() { }
    }

    // Attributes: markers, but AddComponent honours RequireComponent.
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequireComponent : Attribute {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute {
        public AddComponentMenu(string menuName) { }
    }
}
