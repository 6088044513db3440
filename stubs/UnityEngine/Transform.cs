// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy, local and world position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPositionValue = Vector3.zero;
        private Quaternion localRotationValue = Quaternion.identity;
        private Vector3 localScaleValue = Vector3.one;

        public Vector3 localPosition
        {
            get => localPositionValue;
            set => localPositionValue = value;
        }

        public Vector3 localScale
        {
            get => localScaleValue;
            set => localScaleValue = value;
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPositionValue : parentTransform.LocalToWorld(localPositionValue);
            set => localPositionValue = parentTransform == null ? value : parentTransform.WorldToLocal(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue;
            set => localRotationValue = parentTransform == null ? value : Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => localRotationValue.eulerAngles;
            set => localRotationValue = Quaternion.Euler(value);
        }

        public Vector3 lossyScale => parentTransform == null ? localScaleValue : Scale(parentTransform.lossyScale, localScaleValue);

        public Vector3 right => rotation * Vector3.right;

        /// <summary>Setting it keeps the world position, rotation and scale, as Unity does.</summary>
        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public int childCount => children.Count;

        internal Transform RootTransform => parentTransform == null ? this : parentTransform.RootTransform;

        public void SetParent(Transform parent)
        {
            if (parent == parentTransform)
            {
                return;
            }
            bool wasActive = owner.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            // Unity refuses a parent that is this transform or one of its descendants; this stub
            // has no such check, so that call would close a loop in the hierarchy and the
            // recursive world-space getters would never end.
            Attach(parent);
            position = worldPosition;
            rotation = worldRotation;
            localScaleValue = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
            if (wasActive != owner.activeInHierarchy)
            {
                EngineLoop.RefreshHierarchy(owner);
            }
        }

        /// <summary>Moves this transform under parent (last child), keeping the local values.</summary>
        internal void Attach(Transform parent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws the list's ArgumentOutOfRangeException here, where
            // Unity throws its own out-of-bounds exception.
            return children[index];
        }

        public int GetSiblingIndex()
        {
            // A root transform gives 0 in this stub, while Unity gives its place among the scene's
            // root objects.
            return parentTransform == null ? 0 : parentTransform.children.IndexOf(this);
        }

        /// <summary>A direct child by name, or a slash-separated path below this transform (inactive children too).</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                current = current.children.Find(child => child.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        /// <summary>Moves along the transform's own axes (Unity's default Space.Self).</summary>
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        internal void CopyFrom(Transform other)
        {
            localPositionValue = other.localPositionValue;
            localRotationValue = other.localRotationValue;
            localScaleValue = other.localScaleValue;
        }

        private Vector3 LocalToWorld(Vector3 point)
        {
            Vector3 inParent = localPositionValue + localRotationValue * Scale(localScaleValue, point);
            return parentTransform == null ? inParent : parentTransform.LocalToWorld(inParent);
        }

        private Vector3 WorldToLocal(Vector3 point)
        {
            Vector3 inParent = parentTransform == null ? point : parentTransform.WorldToLocal(point);
            return Divide(Inverse(localRotationValue) * (inParent - localPositionValue), localScaleValue);
        }

        private static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        private static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        private static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));

        private static float Div(float a, float b) => b == 0 ? 0 : a / b;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        /// <summary>The anchors are not modelled: the anchored position is the local position.</summary>
        public Vector3 anchoredPosition3D
        {
            get => localPosition;
            set => localPosition = value;
        }

        /// <summary>Centred on the pivot, sized by sizeDelta.</summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
