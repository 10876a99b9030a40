// Stand-in for Unity's Transform and RectTransform: a position is the parent's position plus the
// local one; rotation and scale are not applied to children.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get { return (mParent == null) ? localPosition : mParent.position + localPosition; }
            set { localPosition = (mParent == null) ? value : value - mParent.position; }
        }

        /// <summary>
        /// Setting the parent keeps the world position.
        /// </summary>
        public Transform parent
        {
            get { return mParent; }
            set
            {
                Vector3 world = position;
                if (mParent != null)
                    mParent.mChildren.Remove(this);
                mParent = value;
                if (mParent != null)
                    mParent.mChildren.Add(this);
                position = world;
                Host.AwakeTree(gameObject);
            }
        }

        public int childCount { get { return mChildren.Count; } }

        public Transform GetChild(int index) { return mChildren[index]; }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
