// Stand-in for the Unity engine: the transform tree of the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Place of a game object in the tree, with its position and rotation (no scale).</summary>
    public class Transform : Component
    {
        /// <summary>The scene's root objects, in order.</summary>
        internal static readonly List<Transform> _roots = new List<Transform>();
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal readonly List<Transform> _children = new List<Transform>();
        Vector3 _localPosition;
        Quaternion _localRotation = Quaternion.identity;

        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];
        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 position
        {
            get => _parent == null ? _localPosition : _parent.position + _parent.rotation * _localPosition;
            set => _localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }

        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
        public void LookAt(Transform target) => LookAt(target.position);

        /// <summary>Finds a descendant by a path of names ("a/b"), inactive ones too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t._children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Link(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            Sync();
        }

        internal void Link(Transform p)
        {
            Siblings.Remove(this);
            _parent = p;
            if (p != null || !gameObject._template)
            {
                Siblings.Add(this);
            }
        }

        List<Transform> Siblings => _parent != null ? _parent._children : _roots;
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void SetSiblingIndex(int index)
        {
            List<Transform> s = Siblings;
            if (s.Remove(this))
            {
                s.Insert(Math.Clamp(index, 0, s.Count), this);
            }
        }

        /// <summary>Brings the behaviours of the subtree up to date with its active state.</summary>
        internal void Sync()
        {
            foreach (MonoBehaviour m in GetComponents<MonoBehaviour>())
            {
                m.Sync();
            }
            foreach (Transform t in _children.ToArray())
            {
                t.Sync();
            }
        }

        /// <summary>The game objects of this subtree, only the active ones unless all.</summary>
        internal IEnumerable<GameObject> Tree(bool all)
        {
            if (all || gameObject.activeSelf && !gameObject._destroyed)
            {
                yield return gameObject;
                foreach (Transform t in _children.ToArray())
                {
                    foreach (GameObject g in t.Tree(all))
                    {
                        yield return g;
                    }
                }
            }
        }
    }

    /// <summary>A UI node's rectangle; anchoredPosition is the local position (anchors at the
    /// parent's centre).</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
