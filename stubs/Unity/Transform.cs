// Stand-in for the Unity engine (UnityEngine): Transform, RectTransform and RectTransformUtility. World
// maths without rotation: position = parent.position + parent.lossyScale * localPosition.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 localPos;
        internal Vector3 localScl = Vector3.one;
        internal Quaternion localRot = Quaternion.identity;
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        /// <summary>
        /// Unity's rotation is the world rotation, which includes the parents' rotations; here it
        /// is the same value as localRotation.
        /// </summary>
        public Quaternion rotation { get { return localRot; } set { localRot = value; } }

        public Vector3 position
        {
            get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); }
        }

        public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 d = p - position;
            return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, null) || p.destroyed) p = null;
            for (Transform t = p; t != null; t = t.parentT)
            {
                if (t == this) { Debug.LogError("SetParent: a transform cannot be parented under itself"); return; }
            }
            if (p == parentT) return;
            Vector3 worldPos = position;
            Vector3 worldScale = lossyScale;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPos;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }
            Host.Refresh(go);
        }

        // A direct child by name, or a path of names "A/B".
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                {
                    if (c.name == part) { next = c; break; }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string path) { return Find(path); }

        public void DetachChildren()
        {
            foreach (Transform c in children.ToArray()) c.SetParent(null, true);
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    // Pivot in the centre: rect spans -size/2 .. size/2 around localPosition.
    public sealed class RectTransform : Transform
    {
        Vector2 size = new Vector2(100, 100);

        internal RectTransform() { }

        public Vector2 sizeDelta { get { return size; } set { size = value; } }
        public Rect rect { get { return new Rect(-size.x / 2, -size.y / 2, size.x, size.y); } }
        /// <summary>
        /// Unity measures anchoredPosition from the anchors; here it is simply localPosition's x
        /// and y.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPos.x, localPos.y); }
            set { localPos = new Vector3(value.x, value.y, localPos.z); }
        }

        // Bottom-left, top-left, top-right, bottom-right.
        public void GetLocalCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin, 0);
            corners[1] = new Vector3(r.xMin, r.yMax, 0);
            corners[2] = new Vector3(r.xMax, r.yMax, 0);
            corners[3] = new Vector3(r.xMax, r.yMin, 0);
        }

        public void GetWorldCorners(Vector3[] corners)
        {
            GetLocalCorners(corners);
            for (int i = 0; i < 4; i++) corners[i] = TransformPoint(corners[i]);
        }
    }

    // The UI is a Screen Space Overlay canvas whose world units are screen pixels.
    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // The camera is ignored and the result is always true, where Unity returns false when
            // the point misses the rectangle's plane.
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect != null ? rect.position.z : 0);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world;
            ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world);
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
