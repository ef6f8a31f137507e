// Stand-in for the Unity engine: Transform and RectTransform as a plain hierarchy (no rotation maths beyond angles).
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>
    /// Keeps a parent-child hierarchy where world position is just the parent's position plus the
    /// scaled local position. Rotation is stored as angles but never turns points, unlike Unity.
    /// </summary>
    public class Transform : Component {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        internal virtual void CopyFrom(Transform other) {
            localPosition = other.localPosition; localScale = other.localScale; localEulerAngles = other.localEulerAngles;
            _parent = other._parent;
            children.AddRange(other.children);
            if (_parent != null) _parent.children[_parent.children.IndexOf(other)] = this;
            foreach (var c in children) c._parent = this;
        }

        public Transform parent {
            get { return _parent; }
            set { SetParent(value); }
        }
        public int childCount { get { return children.Count; } }

        public Vector3 lossyScale {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }
        public Vector3 position {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }
        public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p) {
            var s = lossyScale; var d = p - position;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }
        public Quaternion localRotation {
            get { return Quaternion.Euler(localEulerAngles); }
            set { localEulerAngles = value.eulerAngles; }
        }
        public void Rotate(float xAngle, float yAngle, float zAngle) { localEulerAngles += new Vector3(xAngle, yAngle, zAngle); }
        public void Rotate(Vector3 eulers) { localEulerAngles += eulers; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays) {
            if (p == _parent) return;
            var world = position;
            bool before = gameObject.activeInHierarchy;
            if (_parent != null) _parent.children.Remove(this); else Engine.RemoveRoot(gameObject);
            _parent = p;
            if (p != null) p.children.Add(this); else Engine.AddRoot(gameObject);
            if (worldPositionStays) position = world;
            Engine.HierarchyActiveChanged(gameObject, before);
        }
        public int GetSiblingIndex() { return _parent == null ? Engine.RootIndex(gameObject) : _parent.children.IndexOf(this); }
        public void SetSiblingIndex(int index) {
            if (_parent == null) { Engine.SetRootIndex(gameObject, index); return; }
            _parent.children.Remove(this);
            _parent.children.Insert(System.Math.Max(0, System.Math.Min(index, _parent.children.Count)), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        /// <summary>
        /// Matches direct children by exact name only; Unity also accepts a slash-separated path to
        /// a deeper child.
        /// </summary>
        public Transform Find(string n) {
            foreach (var c in children) if (c.name == n) return c;
            return null;
        }
    }

    public class RectTransform : Transform {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        Vector2 _sizeDelta = new Vector2(100, 100);
        /// <summary>A change of size sends OnRectTransformDimensionsChange to the object and those below it.</summary>
        public Vector2 sizeDelta {
            get { return _sizeDelta; }
            set {
                if (_sizeDelta == value) return;
                _sizeDelta = value;
                if (gameObject == null) return;
                foreach (var g in Engine.Subtree(gameObject))
                    if (g.activeInHierarchy) Engine.SendMessage(g, "OnRectTransformDimensionsChange");
            }
        }

        internal override void CopyFrom(Transform other) {
            base.CopyFrom(other);
            if (other is RectTransform r) { anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; _sizeDelta = r._sizeDelta; }
        }
        /// <summary>
        /// Same as localPosition here; Unity measures it from the anchors rather than from the
        /// parent's origin.
        /// </summary>
        public Vector2 anchoredPosition {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
    }
}
