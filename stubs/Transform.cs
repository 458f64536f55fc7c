// Stand-in for UnityEngine.Transform and RectTransform: parent and children, local and world
// position, rotation about z and scale, Find by path (inactive children too), sibling order.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal enum RotationOrder { OrderXYZ, OrderZXY }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos, localEuler, scale = Vector3.one;

        public Transform parent => parentTransform;
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => scale; set => scale = value; }
        public Quaternion localRotation { get => new Quaternion { euler = localEuler }; set => localEuler = value.euler; }
        /// <summary>
        /// Built from z rotations alone, summed up the parents; Unity composes full 3D rotations.
        /// </summary>
        public Quaternion rotation => Quaternion.Euler(0, 0, WorldZ);
        internal float WorldZ => localEuler.z + (parentTransform == null ? 0 : parentTransform.WorldZ);
        internal Vector3 LossyScale => parentTransform == null ? scale : Mul(scale, parentTransform.LossyScale);

        // Read by Enmy through reflection: the local Euler angles as last set.
        internal RotationOrder rotationOrder => RotationOrder.OrderZXY;
        internal Vector3 GetLocalEulerAngles(RotationOrder order) => localEuler;

        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
            set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        internal static Vector3 Rotate(float degrees, Vector3 v)
        {
            float r = degrees * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPos + Rotate(localEuler.z, Mul(scale, p));
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentTransform != null) p = parentTransform.InverseTransformPoint(p);
            Vector3 v = Rotate(-localEuler.z, p - localPos);
            return new Vector3(v.x / scale.x, v.y / scale.y, v.z / (scale.z == 0 ? 1 : scale.z));
        }
        /// <summary>
        /// Turns the direction about z by the world angle only; x and y angles are ignored, unlike
        /// Unity.
        /// </summary>
        public Vector3 TransformDirection(Vector3 direction) => Rotate(WorldZ, direction);
        public void Translate(Vector3 translation) => position += TransformDirection(translation);

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>Host side: puts this under a parent keeping its local values.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            // worldPositionStays is ignored, so local values are kept and the world position can
            // move; Unity with true keeps the world position instead.
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }
        public void SetSiblingIndex(int index)
        {
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(System.Math.Min(index, parentTransform.children.Count), this);
        }

        internal IEnumerable<Transform> SelfAndDescendants() => new[] { this }.Concat(children.ToList().SelectMany(c => c.SelfAndDescendants()));
        internal T[] GetComponentsInChildren<T>(bool includeInactive) =>
            SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }
}
