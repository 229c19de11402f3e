using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Default.Utils
{
    public static class Utils
    {
        public static void SortRaycastResult(RaycastHit[] hits)
        {
            Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
        }

        /// <summary>
        /// Clones the container's first child until the container holds count children.
        /// </summary>
        public static void GenerateObjects(Transform container, int count)
        {
            GameObject template = container.GetChild(0).gameObject;
            while (container.childCount < count)
            {
                Object.Instantiate(template, container);
            }
        }

        /// <summary>
        /// Returns element index, first cloning element 0 under the same parent until the list is
        /// long enough.
        /// </summary>
        public static T GetElementOrClone<T>(this List<T> list, int index) where T : Component
        {
            while (list.Count <= index)
            {
                list.Add(Object.Instantiate(list[0], list[0].transform.parent));
            }
            return list[index];
        }

        /// <summary>
        /// Puts the object and all its children on layer.
        /// </summary>
        public static void SetLayer(GameObject gameObject, int layer)
        {
            gameObject.layer = layer;
            foreach (Transform child in gameObject.transform)
            {
                SetLayer(child.gameObject, layer);
            }
        }
    }
}
