// Stand-in for Unity's object model: Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour and ScriptableObject, with the lifecycle the scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName;
        public virtual string name { get => objName; set => objName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object ob ? this == ob : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Only the name is returned; Unity's ToString also appends the type in parentheses, as in
        /// "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // A child's root is marked here; Unity keeps only root objects and warns when given a
            // child.
            if (go != null) go.transform.root.gameObject.keep = true;
        }
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, null);
        /// <summary>
        /// Only live MonoBehaviours are searched, so a T such as Transform or GameObject never
        /// matches, while Unity's FindObjectOfType finds any loaded object type.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
            => Engine.Behaviours().OfType<T>().FirstOrDefault(b => (b as Component).gameObject.activeInHierarchy);
    }

    public static class ObjectExtensions
    {
        // Instantiate(Resources.Load(...), parent) gives an Object; the scripts ask it for components directly.
        public static T GetComponent<T>(this Object o) where T : class => Engine.GetGameObject(o)?.GetComponent<T>();
    }

    public class ScriptableObject : Object { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        internal bool keep;
        internal readonly bool isAsset;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.MakingAssets;
            var t = new Transform();
            t.gameObject_ = this;
            components.Add(t);
            if (!isAsset) Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelf_;
        public bool activeInHierarchy => !destroyed && !isAsset && activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            bool was = activeInHierarchy;
            activeSelf_ = value;
            bool now = activeInHierarchy;
            if (!was && now) Engine.Activate(this);
            else if (was && !now) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject_ = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }
        public T GetComponent<T>() where T : class
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return null;
        }
        public T[] GetComponents<T>() where T : class => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponentInChildren<T>(bool includeInactive = false) where T : class => transform.GetComponentInChildren<T>(includeInactive);

        /// <summary>
        /// Only exact names match; Unity's Find also accepts paths through the hierarchy, such as
        /// "a/b".
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject gameObject_;
        public GameObject gameObject => gameObject_;
        public Transform transform => gameObject_.transform;
        public override string name { get => gameObject_.name; set => gameObject_.name = value; }
        /// <summary>
        /// An undefined tag just compares false here, while Unity logs an error for a tag missing
        /// from its tag list.
        /// </summary>
        public bool CompareTag(string t) => gameObject_.tag == t;
        public T GetComponent<T>() where T : class => gameObject_.GetComponent<T>();
        public T[] GetComponents<T>() where T : class => gameObject_.GetComponents<T>();
        public Component GetComponent(Type type) => gameObject_.GetComponent(type);
        public T GetComponentInParent<T>() where T : class
        {
            // Inactive objects are searched too; Unity's GetComponentInParent skips them by
            // default.
            for (Transform t = transform; t != null; t = t.parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return null;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) where T : class => transform.GetComponentInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool enabled_ = true;
        internal bool awoken, started;
        public bool enabled
        {
            get => enabled_;
            set
            {
                if (enabled_ == value) return;
                enabled_ = value;
                if (this is MonoBehaviour mb && awoken && gameObject.activeInHierarchy) Engine.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabled_ && gameObject_ != null && gameObject_.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            // A missing or non-coroutine method gives null with no message; Unity logs that the
            // coroutine couldn't be started.
            var r = Engine.Invoke(this, methodName, value) as IEnumerator;
            return r == null ? null : Engine.StartCoroutine(this, r, methodName);
        }
        public void StopCoroutine(string methodName) { foreach (var c in Engine.coroutines) if (c.owner == this && c.name == methodName) c.done = true; }
        public void StopAllCoroutines() { foreach (var c in Engine.coroutines) if (c.owner == this) c.done = true; }
    }

    public class Transform : Component
    {
        Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parent_; set => SetParent(value, true); }
        public Transform root => parent_ == null ? this : parent_.root;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parent_)) return;
            Vector3 pos = position; Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            parent_?.children.Remove(this);
            parent_ = p;
            p?.children.Add(this);
            // Only position and rotation are kept; world scale is not, unlike Unity, which also
            // adjusts localScale.
            if (worldPositionStays) { position = pos; rotation = rot; }
            bool now = gameObject.activeInHierarchy;
            if (!was && now) Engine.Activate(gameObject);
            else if (was && !now) Engine.Deactivate(gameObject);
        }

        public Vector3 lossyScale => parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale);
        public Vector3 position
        {
            get => parent_ == null ? localPosition : parent_.TransformPoint(localPosition);
            set => localPosition = parent_ == null ? value : parent_.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parent_ == null ? localRotation : parent_.rotation * localRotation;
            set => localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }
        /// <summary>
        /// Only a direct child with that exact name matches; Unity's Transform.Find also follows
        /// paths such as "a/b" to deeper children.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

        internal IEnumerable<Transform> Tree(bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy) yield break;
            yield return this;
            foreach (var c in children.ToList()) foreach (var t in c.Tree(includeInactive)) yield return t;
        }
        public new T GetComponentInChildren<T>(bool includeInactive = false) where T : class
            => Tree(includeInactive).Select(t => t.gameObject.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal float waitScaled = float.NegativeInfinity;
        internal Coroutine waitFor;
    }
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }
}
