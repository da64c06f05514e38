// Stand-in for UnityEngine.Transform: position, rotation and scale of a GameObject relative to its parent, the
// world values composed through the parent chain (translation, rotation, then scale, as Unity's TRS), and the
// hierarchy of children (enumerable, in sibling order).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1,
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal List<Transform> children = new List<Transform>();

        private Vector3 localPositionField = Vector3.zero;
        private Quaternion localRotationField = Quaternion.identity;
        private Vector3 localScaleField = Vector3.one;

        internal Transform()
        {
        }

        internal void CopyPoseFrom(Transform other)
        {
            localPositionField = other.localPositionField;
            localRotationField = other.localRotationField;
            localScaleField = other.localScaleField;
        }

        public Vector3 localPosition
        {
            get { return localPositionField; }
            set { localPositionField = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationField; }
            set { localRotationField = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleField; }
            set { localScaleField = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotationField.eulerAngles; }
            set { localRotationField = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentField is null ? localPositionField : parentField.TransformPoint(localPositionField); }
            set { localPositionField = parentField is null ? value : parentField.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get
            {
                Quaternion result = localRotationField;
                for (Transform t = parentField; !(t is null); t = t.parentField)
                {
                    result = t.localRotationField * result;
                }
                return result;
            }
            set
            {
                localRotationField = parentField is null ? value : Quaternion.Inverse(parentField.rotation) * value;
            }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>The product of the scales up the chain (exact while no rotated parent scales unevenly).</summary>
        public Vector3 lossyScale
        {
            get
            {
                Vector3 result = localScaleField;
                for (Transform t = parentField; !(t is null); t = t.parentField)
                {
                    result = Vector3.Scale(t.localScaleField, result);
                }
                return result;
            }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            for (Transform t = this; !(t is null); t = t.parentField)
            {
                point = t.localPositionField + t.localRotationField * Vector3.Scale(t.localScaleField, point);
            }
            return point;
        }

        public Vector3 TransformPoint(float x, float y, float z)
        {
            return TransformPoint(new Vector3(x, y, z));
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (!(parentField is null))
            {
                point = parentField.InverseTransformPoint(point);
            }
            return Divide(Quaternion.Inverse(localRotationField) * (point - localPositionField), localScaleField);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion turn = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
            {
                localRotationField = localRotationField * turn;
            }
            else
            {
                Quaternion current = rotation;
                rotation = current * (Quaternion.Inverse(current) * turn * current);
            }
        }

        public void LookAt(Transform target, Vector3 worldUp)
        {
            LookAt(target.position, worldUp);
        }

        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 0f)
            {
                rotation = Quaternion.LookRotation(direction, worldUp);
            }
        }

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>Moves this object under the parent (last sibling); with worldPositionStays the world
        /// position, rotation and scale are kept, else the local ones.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentField))
            {
                return;
            }
            for (Transform t = parent; !(t is null); t = t.parentField)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("SetParent: a transform cannot become a child of itself or of its descendants.");
                    return;
                }
            }
            bool wasActive = gameObjectField.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            Attach(parent);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScaleField = parentField is null ? worldScale : Divide(worldScale, parentField.lossyScale);
            }
            gameObjectField.HierarchyActiveChanged(wasActive);
        }

        /// <summary>Links this transform under the parent as last child, without pose or activation changes.</summary>
        internal void Attach(Transform parent)
        {
            if (!(parentField is null))
            {
                parentField.children.Remove(this);
            }
            parentField = parent;
            if (!(parent is null))
            {
                parent.children.Add(this);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws ArgumentOutOfRangeException from the list in this stub,
            // where Unity throws a UnityException instead.
            return children[index];
        }

        public int GetSiblingIndex()
        {
            // A root object always gives 0 in this stub, unlike Unity, where root objects keep
            // their own order among the scene's roots.
            return parentField is null ? 0 : parentField.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            // A root object is left unmoved in this stub, whereas Unity reorders root objects
            // among the scene's roots.
            if (parentField is null)
            {
                return;
            }
            List<Transform> siblings = parentField.children;
            siblings.Remove(this);
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        /// <summary>The direct children, as they are when the enumeration starts.</summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        private static Vector3 Divide(Vector3 v, Vector3 scale)
        {
            return new Vector3(scale.x == 0f ? 0f : v.x / scale.x, scale.y == 0f ? 0f : v.y / scale.y,
                scale.z == 0f ? 0f : v.z / scale.z);
        }
    }
}
