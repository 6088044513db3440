using System.Collections.Generic;
using UnityEngine;

namespace Extensions
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Number of direct children whose own active flag is set.
        /// </summary>
        public static int ActiveChildCount(this Transform transform)
        {
            int count = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).gameObject.activeSelf)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// The T components of the direct children, in sibling order, hidden children included;
        /// children without a T are skipped.
        /// </summary>
        public static List<T> GetListComponent<T>(this Transform transform)
        {
            var list = new List<T>();
            for (int i = 0; i < transform.childCount; i++)
            {
                var component = transform.GetChild(i).GetComponent<T>();
                if (component != null)
                {
                    list.Add(component);
                }
            }
            return list;
        }
    }
}
