// Stand-in for the Unity engine (not the engine itself): Transform and RectTransform, with the parent
// chain composed from local position and rotation (scale stays local).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        [NonSerialized] public Vector3 localPosition;
        [NonSerialized] public Vector3 localScale = Vector3.one;
        [NonSerialized] internal Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentT; }
        }

        public Vector3 position
        {
            // Parent scale is ignored here, unlike Unity, where a scaled parent also scales the
            // child's world position.
            get { return parentT == null ? localPosition : parentT.position + parentT.rotation * localPosition; }
            set { localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward => rotation * Vector3.forward;

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parentT?.children.Remove(this);
            parentT = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
        }
    }

    public class RectTransform : Transform
    {
    }
}
