// Stand-in for UnityEngine.Transform and RectTransform (Unity engine): hierarchy and stored placement values.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPositionValue;
        private Vector3 localScaleValue = Vector3.one;
        private Quaternion rotationValue = Quaternion.identity;

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        public Vector3 position
        {
            get { return parentT == null ? localPositionValue : parentT.position + Mul(parentT.LossyScale, localPositionValue); }
            set { localPositionValue = parentT == null ? value : Div(value - parentT.position, parentT.LossyScale); }
        }

        public Quaternion rotation
        {
            get { return rotationValue; }
            set { rotationValue = value; }
        }

        internal Vector3 LossyScale => parentT == null ? localScaleValue : Mul(parentT.LossyScale, localScaleValue);

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value); }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            rotationValue = rotationValue * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentT))
            {
                return;
            }
            for (Transform a = parent; a != null; a = a.parentT)
            {
                if (ReferenceEquals(a, this))
                {
                    Debug.LogError("Cannot make a transform the child of itself or of its own children.");
                    return;
                }
            }
            bool was = go.activeInHierarchy;
            Vector3 worldPosition = position;
            Vector3 worldScale = LossyScale;
            Link(parent);
            if (worldPositionStays)
            {
                position = worldPosition;
                localScaleValue = parentT == null ? worldScale : Div(worldScale, parentT.LossyScale);
            }
            go.ActivationChanged(was);
        }

        internal void Link(Transform parent)
        {
            if (parentT != null)
            {
                parentT.children.RemoveAt(parentT.children.FindIndex(c => ReferenceEquals(c, this)));
            }
            parentT = parent;
            parent?.children.Add(this);
        }

        internal void CopyLocal(Transform source)
        {
            localPositionValue = source.localPositionValue;
            localScaleValue = source.localScaleValue;
            rotationValue = source.rotationValue;
        }

        private static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        private static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));

        private static float Div(float a, float b) => b == 0f ? 0f : a / b;
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
    }
}
