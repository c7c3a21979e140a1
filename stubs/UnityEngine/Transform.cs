// Stand-in for Unity's Transform and RectTransform: plain scene-graph maths, no rendering or layout.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 lpos, lscale = Vector3.one;
        internal Quaternion lrot = Quaternion.identity;
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get => lpos; set => lpos = value; }
        public Vector3 localScale { get => lscale; set => lscale = value; }

        public Vector3 position
        {
            get => parentT ? parentT.TransformPoint(lpos) : lpos;
            set => lpos = parentT ? parentT.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => parentT ? parentT.rotation * lrot : lrot;
            set => lrot = parentT ? Quaternion.Inverse(parentT.rotation) * value : value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// lossyScale here multiplies local scales axis by axis and ignores rotation, unlike Unity,
        /// whose value comes from the world matrix and is skewed when a rotated child sits under a
        /// non-uniformly scaled parent.
        /// </summary>
        public Vector3 lossyScale => parentT ? Mul(parentT.lossyScale, lscale) : lscale;

        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;

        public Transform parent { get => parentT; set => SetParent(value, true); }

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = go.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                lscale = parent ? Div(scale, parent.lossyScale) : scale;
            }
            Engine.Changed(go, was);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Without a parent this stub does nothing, whereas Unity moves a root object to the end of
        /// its scene's root order.
        /// </summary>
        public void SetAsLastSibling()
        {
            if (!parentT) return;
            parentT.children.Remove(this);
            parentT.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void Translate(Vector3 translation) => position += TransformDirection(translation);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(Vector3 eulers) => lrot = lrot * Quaternion.Euler(eulers);

        public Vector3 TransformPoint(Vector3 p)
        {
            p = lrot * Mul(lscale, p) + lpos;
            return parentT ? parentT.TransformPoint(p) : p;
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT) p = parentT.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(lrot) * (p - lpos), lscale);
        }

        public Vector3 TransformVector(Vector3 v)
        {
            v = lrot * Mul(lscale, v);
            return parentT ? parentT.TransformVector(v) : v;
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);

        internal void ToRect()
        {
            var r = (RectTransform)Engine.Create(go, typeof(RectTransform));
            (r.lpos, r.lrot, r.lscale, r.parentT, r.children) = (lpos, lrot, lscale, parentT, children);
            foreach (var c in children) c.parentT = r;
            if (parentT) parentT.children[parentT.children.IndexOf(this)] = r;
            go.comps[0] = r;
            Engine.Drop(this);
        }
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }
    }
}
