// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform.
// Simplification: world position = parent's world position + localPosition; parent rotation and
// scale are ignored, so rotation is localRotation and there is no lossy scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;

        internal Transform() { }

        public Transform parent { get => parentT; set => SetParent(value); }
        public int childCount => children.Count;
        public Vector3 localPosition { get => lp; set => lp = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Quaternion rotation { get => lr; set => lr = value; }
        public Vector3 eulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

        public Vector3 position
        {
            get { return ReferenceEquals(parentT, null) ? lp : parentT.position + lp; }
            set { lp = ReferenceEquals(parentT, null) ? value : value - parentT.position; }
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentT))
            {
                return;
            }
            for (Transform t = parent; !ReferenceEquals(t, null); t = t.parentT)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("SetParent would make " + name + " its own ancestor.");
                    return;
                }
            }
            Vector3 world = position;
            Link(parent);
            if (worldPositionStays)
            {
                position = world;
            }
            Engine.SyncTree(go);
        }

        // Moves this transform to the end of the new parent's children (or of the scene roots).
        internal void Link(Transform parent)
        {
            Siblings().Remove(this);
            parentT = parent;
            Siblings().Add(this);
        }

        private List<Transform> Siblings() => ReferenceEquals(parentT, null) ? Engine.roots : parentT.children;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public int GetSiblingIndex() => Siblings().IndexOf(this);
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void SetSiblingIndex(int index)
        {
            List<Transform> list = Siblings();
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        // Finds a descendant by a path of names such as "Panel/Button".
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.go.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }
        /// <summary>
        /// Here this is just the x and y of localPosition, with no anchors or pivot, unlike Unity,
        /// where anchoredPosition is measured from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition { get => lp; set => lp = new Vector3(value.x, value.y, lp.z); }
        public Vector3 anchoredPosition3D { get => lp; set => lp = value; }
    }
}
