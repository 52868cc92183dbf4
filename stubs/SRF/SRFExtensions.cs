// Stand-in for SRF (the utility part of SRDebugger): the extension methods called by the files
// that import SRF (Transform.GetChildren, Transform.DestroyChildren,
// GameObject.RemoveComponentIfExists).
using System.Collections.Generic;
using UnityEngine;

namespace SRF
{
    public static class SRFTransformExtensions
    {
        /// <summary>
        /// The direct children, in order (a copy, so the hierarchy may change while iterating).
        /// </summary>
        public static IEnumerable<Transform> GetChildren(this Transform t)
        {
            var children = new List<Transform>();
            for (int i = 0; i < t.childCount; i++)
            {
                children.Add(t.GetChild(i));
            }
            return children;
        }

        /// <summary>
        /// Destroys the GameObject of every direct child.
        /// </summary>
        public static void DestroyChildren(this Transform t)
        {
            foreach (var child in GetChildren(t))
            {
                Object.Destroy(child.gameObject);
            }
        }
    }

    public static class SRFGameObjectExtensions
    {
        /// <summary>
        /// Destroys the object's component of type T, if it has one.
        /// </summary>
        public static void RemoveComponentIfExists<T>(this GameObject obj) where T : Component
        {
            T component = obj.GetComponent<T>();
            if (component != null)
            {
                Object.Destroy(component);
            }
        }
    }
}
