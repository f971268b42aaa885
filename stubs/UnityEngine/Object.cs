// Stand-in for UnityEngine.Object and ScriptableObject, plus the engine core (lifecycle, cloning, destroying, scenes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal bool destroyed;
        int id = ++nextId;
        string nm = "";
        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => nm;
        internal virtual void SetName(string v) { nm = v; }
        internal virtual Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.id = ++nextId; return o; }
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object o) => o is Object ob ? this == ob : o == null && destroyed;
        public override int GetHashCode() => id;
        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) { bool x = Dead(a), y = Dead(b); return x || y ? x && y : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, false, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, false, false, default, default);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Engine.Clone(original, parent, worldPositionStays, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, null, false, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Engine.Clone(original, parent, false, true, position, rotation);
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (obj != null) Engine.destroyQueue.Add(new KeyValuePair<Object, double>(obj, Engine.time + t)); }
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.sceneName = Engine.DDOL;
        }
        public static T FindObjectOfType<T>() where T : Object { foreach (var o in Engine.FindAll(typeof(T))) return (T)o; return null; }
        public static T[] FindObjectsOfType<T>() where T : Object { var l = new List<T>(); foreach (var o in Engine.FindAll(typeof(T))) l.Add((T)o); return l.ToArray(); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type t)
        {
            var so = (ScriptableObject)Activator.CreateInstance(t, true);
            Engine.Invoke(so, t, "Awake"); Engine.Invoke(so, t, "OnEnable");
            return so;
        }
    }

    sealed class Hooks
    {
        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnTriggerEnter, OnTriggerExit, OnMouseUp, OnBecameVisible, OnBecameInvisible;
    }

    static partial class Engine
    {
        internal const string DDOL = "DontDestroyOnLoad";
        internal static double time, unscaledTime;
        internal static int frameCount;
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Behaviour> pendingStart = new List<Behaviour>();
        internal static readonly List<GameObject> pendingActivate = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        internal static int deferDepth;
        internal static bool dirty;

        // ---- reflection hooks ----
        static readonly Dictionary<Type, Hooks> hookCache = new Dictionary<Type, Hooks>();
        internal static Hooks HooksOf(Type t)
        {
            if (hookCache.TryGetValue(t, out var h)) return h;
            h = new Hooks();
            foreach (var f in typeof(Hooks).GetFields())
                f.SetValue(h, FindMethod(t, f.Name, f.Name.StartsWith("OnTrigger") ? 1 : 0));
            return hookCache[t] = h;
        }
        static MethodInfo FindMethod(Type t, string name, int args)
        {
            for (var k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Object); k = k.BaseType)
                foreach (var m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args && !m.IsAbstract) return m;
            return null;
        }
        internal static void Invoke(object target, Type t, string name) { var m = FindMethod(t, name, 0); if (m != null) Call(target, m); }
        internal static object Call(object target, MethodInfo m, params object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        // ---- lifecycle ----
        internal static void Attach(GameObject go, Component c)
        {
            c.go = go;
            go.comps.Add(c);
            if (c is Behaviour b) { b.hooks = HooksOf(b.GetType()); behaviours.Add(b); }
        }
        internal static void Activate(Behaviour b)
        {
            if (b.destroyed || !b.go.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Call(b, b.hooks.Awake); if (b.destroyed || !b.go.activeInHierarchy) return; }
            if (b.enabledF && !b.enabledCalled) { b.enabledCalled = true; Call(b, b.hooks.OnEnable); QueueStart(b); }
        }
        static void QueueStart(Behaviour b) { if (!b.started && !b.startQueued) { b.startQueued = true; pendingStart.Add(b); } }
        internal static void Disable(Behaviour b)
        {
            if (b.enabledCalled) { b.enabledCalled = false; Call(b, b.hooks.OnDisable); }
        }
        internal static void SetEnabled(Behaviour b, bool v)
        {
            if (b.enabledF == v) return;
            b.enabledF = v;
            if (b.destroyed || !b.awoken || !b.go.activeInHierarchy) return;
            if (v) { if (!b.enabledCalled) { b.enabledCalled = true; Call(b, b.hooks.OnEnable); QueueStart(b); } }
            else Disable(b);
        }
        internal static void ActiveChanged(GameObject go, bool now)
        {
            if (!now) DeactivateTree(go);
            else if (deferDepth > 0) pendingActivate.Add(go);
            else ActivateTree(go);
        }
        internal static void ActivateTree(GameObject go)
        {
            foreach (var c in go.comps.ToArray())
                if (c is Behaviour b && go.activeInHierarchy) Activate(b);
            foreach (var t in go.tr.kids.ToArray())
                if (t.go.activeSelfF && go.activeInHierarchy) ActivateTree(t.go);
        }
        internal static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.comps.ToArray())
                if (c is Behaviour b) { Disable(b); (b as MonoBehaviour)?.StopAllCoroutines(); }
            foreach (var t in go.tr.kids.ToArray())
                if (t.go.activeSelfF) DeactivateTree(t.go);
        }
        internal static void QueueOrActivate(GameObject go)
        {
            if (deferDepth > 0) pendingActivate.Add(go); else if (go.activeInHierarchy) ActivateTree(go);
        }
        internal static void Flush()
        {
            while (deferDepth == 0 && pendingActivate.Count > 0)
            {
                var l = pendingActivate.ToArray(); pendingActivate.Clear();
                foreach (var go in l) if (!go.destroyed && go.activeInHierarchy) ActivateTree(go);
            }
        }
        internal static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                var l = pendingStart.ToArray(); pendingStart.Clear();
                foreach (var b in l) { b.startQueued = false; if (!b.destroyed && !b.started && b.enabledCalled) StartNow(b); }
            }
        }
        internal static void StartNow(Behaviour b)
        {
            b.started = true;
            if (Call(b, b.hooks.Start) is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
        }

        // As Unity's culling when a frame is drawn: an active, enabled renderer counts as seen, and the scripts on its object
        // get OnBecameVisible when it comes on and OnBecameInvisible when it goes off.
        internal static void Render()
        {
            foreach (var g in all.ToArray())
                foreach (var c in g.comps.ToArray())
                    if (c is Renderer r && !g.destroyed && r.seen != (r.enabled && g.activeInHierarchy))
                    {
                        r.seen = !r.seen;
                        foreach (var s in g.comps.ToArray())
                            if (s is Behaviour b && !b.destroyed) Call(b, r.seen ? b.hooks.OnBecameVisible : b.hooks.OnBecameInvisible);
                    }
        }

        // ---- finding ----
        internal static IEnumerable<Object> FindAll(Type t)
        {
            if (t == typeof(GameObject)) { foreach (var g in all.ToArray()) if (!g.destroyed && g.activeInHierarchy) yield return g; yield break; }
            foreach (var g in all.ToArray())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (var c in g.comps) if (t.IsInstanceOfType(c)) yield return c;
        }
        internal static List<GameObject> Roots()
        {
            var l = new List<GameObject>();
            foreach (var g in all) if (!g.destroyed && g.tr.par == null) l.Add(g);
            return l;
        }

        // ---- destroying ----
        internal static void ProcessDestroys()
        {
            while (true)
            {
                var due = destroyQueue.FindAll(p => p.Value <= time + 1e-6);
                if (due.Count == 0) break;
                destroyQueue.RemoveAll(p => p.Value <= time + 1e-6);
                foreach (var p in due) DestroyNow(p.Key);
            }
            if (dirty) { dirty = false; all.RemoveAll(g => g.destroyed); behaviours.RemoveAll(b => b.destroyed); }
        }
        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) DeactivateTree(g);
                CallOnDestroy(g);
                if (g.tr.par != null) g.tr.par.kids.Remove(g.tr);
                MarkDestroyed(g);
                dirty = true;
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (o is Component c)
            {
                if (c is Behaviour b)
                {
                    Disable(b); (b as MonoBehaviour)?.StopAllCoroutines();
                    if (b.awoken) Call(b, b.hooks.OnDestroy);
                }
                c.go.comps.Remove(c); c.destroyed = true; dirty = true;
            }
            else o.destroyed = true;
        }
        static void CallOnDestroy(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) if (c is Behaviour b && b.awoken && !b.destroyed) Call(b, b.hooks.OnDestroy);
            foreach (var t in g.tr.kids.ToArray()) CallOnDestroy(t.go);
        }
        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.comps) { c.destroyed = true; (c as MonoBehaviour)?.StopAllCoroutines(); }
            foreach (var t in g.tr.kids) MarkDestroyed(t.go);
        }

        // ---- cloning (Instantiate) ----
        internal static Object Clone(Object original, Transform parent, bool worldStays, bool setPos, Vector3 pos, Quaternion rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            // Objects that are neither a GameObject nor a component, such as a ScriptableObject,
            // are copied member by member, so reference-typed fields like lists stay shared with
            // the original and non-serialized fields are copied too, whereas Unity's Instantiate
            // copies through serialization and gives the clone its own lists.
            if (srcGo == null) { var copy = original.ShallowCopy(); copy.destroyed = false; copy.name = original.name + "(Clone)"; return copy; }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            deferDepth++;
            GameObject root;
            try
            {
                root = CloneTree(srcGo, map);
                foreach (var kv in new List<KeyValuePair<object, object>>(map))
                    if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
                root.name = srcGo.name + "(Clone)";
                Transform t = root.tr, st = srcGo.tr;
                if (parent == null || worldStays) { t.position = st.position; t.rotation = st.rotation; }
                if (parent != null) t.SetParent(parent, worldStays);
                if (setPos) { t.position = pos; t.rotation = rot; }
            }
            finally { deferDepth--; }
            QueueOrActivate(root);
            Flush();
            return (Object)map[original];
        }
        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.tr is RectTransform);
            go.tag = src.tag; go.layer = src.layer; go.activeSelfF = src.activeSelfF;
            src.tr.CopyTo(go.tr);
            map[src] = go; map[src.tr] = go.tr;
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(go, n);
                if (c is Behaviour b) ((Behaviour)n).enabledF = b.enabledF;
                map[c] = n;
            }
            foreach (var k in src.tr.kids)
            {
                var child = CloneTree(k.go, map);
                child.tr.par = go.tr; go.tr.kids.Add(child.tr);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly stubs = typeof(Object).Assembly, core = typeof(object).Assembly;
        static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var r)) return r;
            var l = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
                    if (t.Assembly == stubs || ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType))) l.Add(f);
                }
            return fieldCache[type] = l.ToArray();
        }
        // Unity's rule: only public or [SerializeField] fields of serializable types are copied; the rest keep the values the constructor gave them.
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            // Arrays of arrays and lists of lists pass because the element check simply recurses,
            // while Unity does not serialize such nested collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.Assembly == stubs) return t.IsValueType;
            return t.Assembly != core && !t.IsInterface && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
        }
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            // A null field of a [Serializable] class type stays null in the clone, whereas Unity's
            // serializer gives such a field a new empty instance.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || (t.IsValueType && t.Assembly == stubs)) return v;
            if (v is Array a)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) n.Add(CopyValue(e, map));
                return n;
            }
            if (v is UnityEventBase ev) return ev.CloneWith(map);
            if (t.IsValueType) { CopyFields(v, v, map); return v; }
            if (t.Assembly != core && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t))
            {
                // One instance of a [Serializable] class reached from several fields becomes a
                // single shared copy through the map, whereas Unity's plain serialization gives
                // each field its own copy.
                if (map.TryGetValue(v, out var done)) return done;
                var n = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = n;
                // Every instance field of the class is copied, private and [NonSerialized] ones
                // included, unlike Unity, which applies its serialization rules inside nested
                // classes as well.
                for (var k = t; k != null && k != typeof(object); k = k.BaseType)
                    foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(n, CopyValue(f.GetValue(v), map));
                return n;
            }
            return v;
        }

        // ---- scenes ----
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<string> loaded = new List<string>();
        internal static readonly List<AsyncOperation> ops = new List<AsyncOperation>();
        internal static string active = "", building;
        internal static string SceneForNew => building ?? active;
        internal static void LoadNow(string name, LoadSceneMode mode)
        {
            if (!builders.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered."); return; }
            if (mode == LoadSceneMode.Single)
            {
                foreach (var r in Roots()) if (r.sceneName != DDOL) DestroyNow(r);
                loaded.Clear(); active = name;
                ProcessDestroys();
            }
            if (!loaded.Contains(name)) loaded.Add(name);
            var prev = building; building = name; deferDepth++;
            try { build(); }
            finally { deferDepth--; building = prev; }
            Flush();
        }
        internal static void UnloadNow(string name)
        {
            foreach (var r in Roots()) if (r.sceneName == name) DestroyNow(r);
            loaded.Remove(name);
            if (active == name) active = loaded.Count > 0 ? loaded[0] : "";
            ProcessDestroys();
        }
        internal static void ProcessOps()
        {
            foreach (var op in ops.ToArray())
            {
                if (op.unload) { UnloadNow(op.scene); op.Finish(); continue; }
                if (op.progress >= 0.9f && op.allowSceneActivation) { LoadNow(op.scene, op.mode); op.Finish(); continue; }
                op.elapsed += Time.unscaledDeltaTime;
                // Progress grows linearly with unscaled time and holds at 0.9 once 0.5 s have
                // passed, whatever the scene, e.g. 0.25 s gives 0.45, whereas Unity's progress
                // follows the actual loading work.
                op.progress = op.elapsed >= 0.5f - 1e-4f ? 0.9f : 0.9f * op.elapsed / 0.5f;
            }
            ops.RemoveAll(o => o.isDone);
        }
    }
}
