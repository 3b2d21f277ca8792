// Stand-in for Unity's engine (UnityEngine): Transform hierarchy with local and world position,
// rotation and scale, and RectTransform.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Transform : Component {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        internal void CopyFrom(Transform t) {
            localPos = t.localPos; localRot = t.localRot; localScl = t.localScl;
            _parent = t._parent;
            if (_parent != null) _parent.children[_parent.children.IndexOf(t)] = this;
            children.AddRange(t.children);
            foreach (var c in children) c._parent = this;
        }

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }

        public Vector3 position {
            get => _parent == null ? localPos : _parent.TransformPoint(localPos);
            set => localPos = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation {
            get => _parent == null ? localRot : _parent.rotation * localRot;
            set => localRot = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 lossyScale => _parent == null ? localScl : Vector3.Scale(_parent.lossyScale, localScl);
        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;

        internal Vector3 TransformPoint(Vector3 p) {
            var x = localPos + localRot * Vector3.Scale(localScl, p);
            return _parent == null ? x : _parent.TransformPoint(x);
        }

        internal Vector3 InverseTransformPoint(Vector3 w) {
            var x = _parent == null ? w : _parent.InverseTransformPoint(w);
            var p = Quaternion.Inverse(localRot) * (x - localPos);
            return new Vector3(Div(p.x, localScl.x), Div(p.y, localScl.y), Div(p.z, localScl.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Transform parent { get => _parent; set => SetParent(value); }
        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform Find(string n) {
            var t = this;
            foreach (var part in n.Split('/')) {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays) {
            if (p == _parent) return;
            for (var a = p; a != null; a = a._parent) if (a == this) return;
            Engine.ChangeActivation(gameObject, () => {
                Vector3 pos = position, scl = lossyScale;
                var rot = rotation;
                _parent?.children.Remove(this);
                _parent = p;
                p?.children.Add(this);
                if (!worldPositionStays) return;
                position = pos;
                rotation = rot;
                localScl = p == null ? scl : new Vector3(Div(scl.x, p.lossyScale.x), Div(scl.y, p.lossyScale.y), Div(scl.z, p.lossyScale.z));
            });
        }

        internal void Detach() { _parent?.children.Remove(this); _parent = null; }

        internal IEnumerable<Transform> Subtree() {
            yield return this;
            foreach (var c in children.ToList())
                foreach (var t in c.Subtree()) yield return t;
        }
    }

    /// <summary>
    /// Adds nothing to Transform here, while Unity's RectTransform carries anchors, pivot and size
    /// for UI layout.
    /// </summary>
    public sealed class RectTransform : Transform {
        internal RectTransform() { }
    }
}
