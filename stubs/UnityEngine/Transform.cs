// Stand-in for the Unity engine: the transform hierarchy, with world and local poses.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// Setting it keeps the world pose.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = lossyScale;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
                localScale = value == null ? worldScale : Divide(worldScale, value.lossyScale);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 right => rotation * Vector3.right;

        /// <summary>
        /// Host: how many children it has.
        /// </summary>
        public int childCount => children.Count;

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

        public void Translate(Vector3 translation) => position += rotation * translation;

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Only direct children are matched here, by exact name, whereas Unity's lookup also
        /// follows a slash-separated path to a deeper descendant.
        /// </summary>
        public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parent == null ? local : parent.TransformPoint(local);
        }

        Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = parent == null ? point : parent.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(localRotation) * (local - localPosition), localScale);
        }

        static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
    }
}
