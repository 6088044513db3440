using System.Collections.Generic;
using UnityEngine;

namespace Extensions
{
    /// <summary>
    /// Grows a pool of UI rows by instantiating copies of a prefab under a container.
    /// </summary>
    public static class TrashMan
    {
        /// <summary>
        /// Adds targetCount - currentCount copies of prefab under parent with the given local scale.
        /// newItems holds only the new copies' T components, so callers append them to their pool;
        /// it is empty when currentCount already reaches targetCount.
        /// </summary>
        public static void AddMissingItemToList<T>(int currentCount, int targetCount, GameObject prefab, RectTransform parent, out List<T> newItems, Vector3 scale) where T : Component
        {
            newItems = new List<T>();
            for (int i = currentCount; i < targetCount; i++)
            {
                var item = Object.Instantiate(prefab);
                item.transform.SetParent(parent);
                item.transform.localScale = scale;
                newItems.Add(item.GetComponent<T>());
            }
        }
    }
}
