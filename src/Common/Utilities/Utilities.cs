using UnityEngine;

namespace Common.Utilities
{
    public static class Utilities
    {
        /// <summary>
        /// Loads a data asset from Resources; null when the path holds none.
        /// </summary>
        public static T LoadScriptableObject<T>(string path) where T : ScriptableObject
        {
            return Resources.Load<T>(path);
        }
    }
}
