// Stand-in for UnityEngine.Component and Behaviour: the link to the GameObject and the enabled flag.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public Transform transform => owner.transform;

        public GameObject gameObject => owner;

        public T GetComponent<T>() => owner.GetComponent<T>();

        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        /// <summary>Toggling it on a MonoBehaviour sends OnEnable or OnDisable.</summary>
        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (value == enabledValue)
                {
                    return;
                }
                enabledValue = value;
                if (this is MonoBehaviour behaviour)
                {
                    EngineLoop.Refresh(behaviour);
                }
            }
        }
    }
}
