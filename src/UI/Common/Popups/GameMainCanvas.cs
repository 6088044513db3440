/*
 * Publishes this GameObject's RectTransform as a static Instance for other UI code to parent or
 * position against, and clears it on destroy.
 */
using UnityEngine;

namespace UI.Common.Popups
{
    public class GameMainCanvas : MonoBehaviour
    {
        public static RectTransform Instance { get; private set; }

        private void Awake()
        {
            Instance = GetComponent<RectTransform>();

            if (Instance == null)
            {
                Debug.LogError("Cannot get Canvas Component");
            }
        }

        private void OnDestroy()
        {
            Instance = null;
        }
    }
}
