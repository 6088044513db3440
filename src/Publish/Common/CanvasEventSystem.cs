/*
 * Exposes the EventSystem on this GameObject through a static Enable property, so any code can
 * switch UI input on or off. One instance registers itself in Awake and clears itself in
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Publish.Common
{
    public class CanvasEventSystem : MonoBehaviour
    {
        private static EventSystem eventSystem;

        /// <summary>
        /// Reads the static field directly, so it is only usable between this component's Awake and
        /// OnDestroy.
        /// </summary>
        public static bool Enable
        {
            get => eventSystem.enabled;
            set => eventSystem.enabled = value;
        }

        private void Awake()
        {
            eventSystem = GetComponent<EventSystem>();

            if (eventSystem == null)
            {
                Debug.LogError("Cannot get EventSystem Component!!!");
            }
        }

        private void OnDestroy()
        {
            eventSystem = null;
        }
    }
}
