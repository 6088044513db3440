using System.Collections.Generic;
using UnityEngine;

namespace Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// Creates the UI items that uiList lacks to show every entry of data, and returns only the
        /// new ones; uiList itself is left for the caller to extend.
        /// </summary>
        public static List<TUi> AddMissingItem<TData, TUi>(this List<TData> data, List<TUi> uiList, GameObject prefab, RectTransform parent, Vector3 scale) where TUi : Component
        {
            List<TUi> newItems;
            TrashMan.AddMissingItemToList(uiList.Count, data.Count, prefab, parent, out newItems, scale);
            return newItems;
        }
    }
}
