// Stand-in for UnityEngine.Transform and RectTransform (Unity is not available here): the parent/child
// tree with local values; world values are computed through the parent chain.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        Vector3 lp = Vector3.zero, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentT == null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT == null ? lr : parentT.rotation * lr;
            set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        /// <summary>
        /// Scales are multiplied per axis and rotation between levels is ignored, so under a
        /// rotated, non-uniformly scaled parent this and TransformPoint differ from Unity, which
        /// accounts for the resulting skew.
        /// </summary>
        public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p) => rotation * Vector3.Scale(lossyScale, p) + position;

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public void LookAt(Vector3 worldPosition)
        {
            var dir = worldPosition - position;
            if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        public Transform parent => parentT;

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (ReferenceEquals(p, parentT)) return;
            bool was = go.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentT != null) parentT.children.Remove(this);
            else EngineLoop.roots.Remove(go);
            parentT = p;
            if (p != null) p.children.Add(this);
            else EngineLoop.roots.Add(go);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            EngineLoop.ActiveChanged(go, was);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        // Direct children by name, inactive ones included; "a/b" descends one level per segment.
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.Find(c => c.go.name == part);
                if (t == null) return null;
            }
            return t;
        }

        // Depth-first walk that enters objects accepted by 'enter' and returns the first non-null pick.
        internal T Search<T>(Func<GameObject, bool> enter, Func<GameObject, T> pick) where T : class
        {
            if (!enter(go)) return null;
            var r = pick(go);
            for (int i = 0; r == null && i < children.Count; i++) r = children[i].Search(enter, pick);
            return r;
        }

        // Swaps this Transform for a RectTransform in place (GameObject.AddComponent<RectTransform>()).
        internal RectTransform BecomeRect()
        {
            var r = new RectTransform { go = go, parentT = parentT, children = children, lp = lp, lr = lr, ls = ls };
            foreach (var c in children) c.parentT = r;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = r;
            go.components[0] = r;
            destroyed = true;
            return r;
        }

        internal void AttachCopy(Transform p)
        {
            parentT = p;
            p.children.Add(this);
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        /// <summary>
        /// Just the local x and y; Unity measures it from the anchors' reference point, so the two
        /// match only when that point is the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        /// <summary>
        /// Width and height are sizeDelta; in Unity that holds only when the anchors coincide,
        /// since stretched anchors add part of the parent's size.
        /// </summary>
        public Rect rect => new Rect(sizeDelta.x, sizeDelta.y);
    }
}
