// Stand-in for UnityEngine.Transform and RectTransform: the parent/child hierarchy and its composed pose.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> _children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public Transform GetChild(int aIndex)
        {
            return _children[aIndex];
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToArray().GetEnumerator();
        }

        public void SetParent(Transform aParent)
        {
            SetParent(aParent, true);
        }

        public void SetParent(Transform aParent, bool aWorldPositionStays)
        {
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            SetParentRaw(aParent);
            if (aWorldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = aParent == null ? Vector3.one : aParent.lossyScale;
                localScale = new Vector3(Div(worldScale.x, parentScale.x), Div(worldScale.y, parentScale.y), Div(worldScale.z, parentScale.z));
            }
            bool isActive = gameObject.activeInHierarchy;
            if (isActive && !wasActive)
            {
                StandIn.Wake(gameObject);
            }
            else if (wasActive && !isActive)
            {
                StandIn.Sleep(gameObject);
            }
        }

        internal void SetParentRaw(Transform aParent)
        {
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            _parent = aParent;
            if (aParent != null)
            {
                aParent._children.Add(this);
            }
        }

        private static float Div(float aValue, float aBy)
        {
            return aBy == 0f ? aValue : aValue / aBy;
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            // Multiplies parent and local scale axis by axis and ignores rotation; Unity derives
            // lossyScale from the world matrix, so under a rotated parent with uneven scale the
            // two differ.
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 TransformPoint(Vector3 aPoint)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, aPoint);
            return _parent == null ? local : _parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 aPoint)
        {
            Vector3 inParent = _parent == null ? aPoint : _parent.InverseTransformPoint(aPoint);
            Vector3 unrotated = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(Div(unrotated.x, localScale.x), Div(unrotated.y, localScale.y), Div(unrotated.z, localScale.z));
        }

        public void Rotate(Vector3 aEuler)
        {
            localRotation = localRotation * Quaternion.Euler(aEuler);
        }

        public void Rotate(float aX, float aY, float aZ)
        {
            Rotate(new Vector3(aX, aY, aZ));
        }
    }

    /// <summary>
    /// No members of its own here, unlike Unity's RectTransform, which adds anchors, pivot, size
    /// and rect.
    /// </summary>
    public class RectTransform : Transform
    {
    }
}
