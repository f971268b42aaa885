// Stand-in for Unity's Transform and RectTransform: a parent/child hierarchy with local translation, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform par;
        internal readonly List<Transform> kids = new List<Transform>();
        internal Transform() { }
        internal virtual void CopyTo(Transform t) { t.lp = lp; t.lr = lr; t.ls = ls; }

        public Transform parent { get => par; set => SetParent(value); }
        public Transform root { get { var t = this; while (t.par != null) t = t.par; return t; } }
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];
        /// <summary>
        /// Enumerates a copy of the child list, so reparenting children inside a foreach still
        /// visits each one. Unity's enumerator indexes the live list and can skip children.
        /// </summary>
        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.par) if (t == p) return true; return false; }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p == par) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot parent a transform to its own child."); return; }
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            bool was = go.activeInHierarchy;
            string scene = root.go.sceneName;
            if (par != null) par.kids.Remove(this);
            par = p;
            if (p != null) p.kids.Add(this); else go.sceneName = scene;
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var s = par == null ? Vector3.one : par.lossyScale;
                ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
            }
            bool now = go.activeInHierarchy;
            if (was != now) Engine.ActiveChanged(go, now);
        }
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var k in t.kids) if (k.go.name == part) { next = k; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 lossyScale => par == null ? ls : Vector3.Scale(par.lossyScale, ls);
        public Vector3 position { get => par == null ? lp : par.TransformPoint(lp); set => lp = par == null ? value : par.InverseTransformPoint(value); }
        public Quaternion rotation { get => par == null ? lr : par.rotation * lr; set => lr = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 TransformPoint(Vector3 p) { var v = lp + lr * Vector3.Scale(ls, p); return par == null ? v : par.TransformPoint(v); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(lr) * ((par == null ? p : par.InverseTransformPoint(p)) - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
        public void Rotate(Vector3 euler, Space relativeTo) => Rot(Quaternion.Euler(euler), relativeTo);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
        public void Rotate(float x, float y, float z, Space relativeTo) => Rotate(new Vector3(x, y, z), relativeTo);
        public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
        public void Rotate(Vector3 axis, float angle, Space relativeTo) => Rot(Quaternion.AngleAxis(angle, axis), relativeTo);
        void Rot(Quaternion q, Space s) { if (s == Space.Self) lr = lr * q; else rotation = q * rotation; }
        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) { var d = worldPosition - position; if (d.sqrMagnitude > 1E-10f) rotation = Quaternion.LookRotation(d, worldUp); }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100), anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
        internal override void CopyTo(Transform t)
        {
            base.CopyTo(t);
            if (t is RectTransform r) { r.sizeDelta = sizeDelta; r.anchorMin = anchorMin; r.anchorMax = anchorMax; r.pivot = pivot; }
        }
        /// <summary>
        /// Read and written as the local position's x and y, ignoring anchors and pivot. Unity
        /// measures it from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition { get => new Vector2(lp.x, lp.y); set => lp = new Vector3(value.x, value.y, lp.z); }
        /// <summary>
        /// Sized from sizeDelta alone. Unity adds the parent's size times the anchor spread when
        /// anchorMin and anchorMax differ.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }
}
