// Stand-in for UnityEngine.Transform: position, rotation and scale relative to the parent, computed
// for real through the parent chain; the hierarchy of children (enumerable, found by name/path).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform up_;
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return up_; }
            set
            {
                if (value == up_) return;
                Vector3 p = position; Quaternion r = rotation; Vector3 s = lossyScale;
                Attach(value);
                position = p; rotation = r;
                Vector3 ps = up_ == null ? Vector3.one : up_.lossyScale;
                localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
            }
        }
        void Attach(Transform p)
        {
            if (up_ != null) up_.children.Remove(this);
            up_ = p;
            if (p != null) p.children.Add(this);
        }
        internal void SetLocal(Transform src, Transform p)
        {
            Attach(p);
            localPosition = src.localPosition; localRotation = src.localRotation; localScale = src.localScale;
        }

        public Transform root { get { return up_ == null ? this : up_.root; } }
        public int childCount { get { return children.Count; } }
        public int GetChildCount() { return children.Count; }
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list in this stub,
        /// where Unity throws a UnityException saying the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Walks a copy taken when the loop starts, so children added, removed or reparented during
        /// a foreach are not seen; Unity's enumerator reads each child by index as it goes, so such
        /// changes do show up in the loop.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.Find(c => !c.destroyed && c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }

        public Vector3 position
        {
            get { return up_ == null ? localPosition : up_.TransformPoint(localPosition); }
            set { localPosition = up_ == null ? value : up_.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return up_ == null ? localRotation : up_.rotation * localRotation; }
            set { localRotation = up_ == null ? value : Quaternion.Inverse(up_.rotation) * value; }
        }
        public Vector3 lossyScale { get { return up_ == null ? localScale : Vector3.Scale(up_.lossyScale, localScale); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            p = localPosition + localRotation * Vector3.Scale(localScale, p);
            return up_ == null ? p : up_.TransformPoint(p);
        }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (up_ != null) p = up_.InverseTransformPoint(p);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 TransformDirection(float x, float y, float z) { return rotation * new Vector3(x, y, z); }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
        public void RotateAroundLocal(Vector3 axis, float angle) { Rotate(axis, angle * 57.29578f); }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d);
        }
    }
}
