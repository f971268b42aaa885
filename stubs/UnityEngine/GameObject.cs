// Stand-in for Unity's GameObject, Component, Behaviour and the attributes the scripts use.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool activeSelfF = true;
        internal string sceneName;
        /// <summary>
        /// Takes any string in this stub, while Unity throws when a tag that is not defined in the
        /// project is assigned.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept in this stub, while Unity reports an error for a layer outside 0 to 31.
        /// </summary>
        public int layer;
        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false) { foreach (var t in components) AddComponent(t); }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            sceneName = Engine.SceneForNew;
            Engine.all.Add(this);
            tr = rect ? new RectTransform() : new Transform();
            Engine.Attach(this, tr);
        }
        public GameObject gameObject => this;
        public Transform transform => tr;
        public bool activeSelf => activeSelfF;
        public bool activeInHierarchy { get { for (var t = tr; t != null; t = t.par) if (!t.go.activeSelfF) return false; return true; } }
        public Scene scene => new Scene(tr.root.gameObject.sceneName);
        public void SetActive(bool value)
        {
            if (activeSelfF == value) return;
            bool was = activeInHierarchy;
            activeSelfF = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.ActiveChanged(this, now);
        }
        /// <summary>
        /// A plain string comparison in this stub, while Unity also reports an error when the tag
        /// is not defined.
        /// </summary>
        public bool CompareTag(string t) => tag == t;
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (rt != null && GetComponent(rt) == null) AddComponent(rt);
            if (typeof(Transform).IsAssignableFrom(t))
            {
                if (t.IsInstanceOfType(tr)) return tr;
                var n = new RectTransform();
                tr.CopyTo(n);
                n.go = this; n.par = tr.par; n.kids.AddRange(tr.kids);
                foreach (var k in n.kids) k.par = n;
                if (n.par != null) n.par.kids[n.par.kids.IndexOf(tr)] = n;
                comps[comps.IndexOf(tr)] = n; tr.destroyed = true; tr = n;
                return n;
            }
            var c = (Component)Activator.CreateInstance(t, true);
            Engine.Attach(this, c);
            if (c is Behaviour) Engine.QueueOrActivate(this);
            return c;
        }
        public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
        public Component GetComponent(Type t) { foreach (var c in comps) if (t.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in comps) if (c is T t) l.Add(t); return l.ToArray(); }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            var r = GetComponent<T>();
            if (r != null) return r;
            foreach (var k in tr.kids)
                if (includeInactive || k.go.activeSelfF) { r = k.go.GetComponentInChildren<T>(includeInactive); if (r != null) return r; }
            return default;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(this, l, includeInactive);
            return l.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> l, bool inc)
        {
            foreach (var c in g.comps) if (c is T t) l.Add(t);
            foreach (var k in g.tr.kids) if (inc || k.go.activeSelfF) Collect(k.go, l, inc);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = tr; t != null; t = t.par) if (t.go.activeInHierarchy) { var r = t.go.GetComponent<T>(); if (r != null) return r; }
            return default;
        }
        public static GameObject Find(string name)
        {
            if (name.Contains("/")) return Host.Find(name.TrimStart('/'));
            foreach (var g in Engine.all) if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { foreach (var g in Engine.all) if (!g.destroyed && g.tag == tag && g.activeInHierarchy) return g; return null; }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public string tag { get => go.tag; set => go.tag = value; }
        internal override string GetName() => go.name;
        internal override void SetName(string v) { go.name = v; }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type t) => go.GetComponent(t);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledF = true, awoken, enabledCalled, started, startQueued;
        internal Hooks hooks;
        public bool enabled { get => enabledF; set => Engine.SetEnabled(this, value); }
        public bool isActiveAndEnabled => enabledCalled;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute() { height = 8; } public SpaceAttribute(float height) { this.height = height; } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : PropertyAttribute { public readonly int lines; public MultilineAttribute() { lines = 3; } public MultilineAttribute(int lines) { this.lines = lines; } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
}
