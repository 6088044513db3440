// Stand-in for UnityEngine.GameObject: components, activation with its messages, and Find by path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each object's components in a list with the Transform first, and hands activation
    /// changes and new behaviours to EngineLoop; unlike Unity, the tag and layer setters store any
    /// value, where Unity rejects a tag not defined in the project and a layer outside 0 to 31.
    /// </summary>
    public sealed class GameObject : Object
    {
        /// <summary>The Transform (or RectTransform) first, then the other components in the order added.</summary>
        internal readonly List<Component> components = new List<Component>();
        /// <summary>Built while a prefab was being built: no messages, not in the scene.</summary>
        internal readonly bool isAsset;
        internal bool keepOnLoad;
        private bool activeSelfValue = true;

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, Type.EmptyTypes)
        {
        }

        /// <summary>Passing typeof(RectTransform) makes a UI object, as in Unity.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = EngineLoop.assetMode;
            Attach(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            if (!isAsset)
            {
                EngineLoop.liveObjects.Add(this);
            }
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform))
                {
                    AddComponent(type);
                }
            }
        }

        public string tag { get; set; } = "Untagged";

        /// <summary>The physics layer (0 to 31); Physics2D.IgnoreLayerCollision pairs layers that do not touch.</summary>
        public int layer { get; set; }

        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return activeSelfValue && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        internal bool isLive => !isAsset && !destroyed;

        public void SetActive(bool value)
        {
            if (value == activeSelfValue)
            {
                return;
            }
            activeSelfValue = value;
            EngineLoop.RefreshHierarchy(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>This object first, then its active children depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(found, true);
            return found.Count > 0 ? found[0] : default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(found, false);
            return found.ToArray();
        }

        private bool Collect<T>(List<T> found, bool firstOnly)
        {
            if (!activeInHierarchy)
            {
                return false;
            }
            foreach (Component component in components)
            {
                if (component is T match)
                {
                    found.Add(match);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.Collect(found, firstOnly))
                {
                    return true;
                }
            }
            return false;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Creates the component through its (possibly non-public) constructor; Awake and OnEnable run now if the object is active.</summary>
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                return ToRectTransform();
            }
            // Any type is created and attached here with no check, so adding typeof(Transform)
            // gives the object a second Transform, where Unity refuses to add one.
            Component component = Attach((Component)Activator.CreateInstance(type, true));
            if (component is MonoBehaviour behaviour)
            {
                EngineLoop.Refresh(behaviour);
            }
            return component;
        }

        /// <summary>Adds a component without sending any message.</summary>
        internal Component Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour && !isAsset)
            {
                EngineLoop.behaviours.Add(behaviour);
            }
            return component;
        }

        // Unity replaces a plain Transform by a RectTransform in place.
        private RectTransform ToRectTransform()
        {
            if (transform is RectTransform existing)
            {
                return existing;
            }
            Transform old = transform;
            RectTransform rect = new RectTransform { owner = this };
            rect.CopyFrom(old);
            foreach (Transform child in old.children)
            {
                child.parentTransform = rect;
                rect.children.Add(child);
            }
            if (old.parent != null)
            {
                List<Transform> siblings = old.parent.children;
                siblings[siblings.IndexOf(old)] = rect;
                rect.parentTransform = old.parent;
            }
            components[0] = rect;
            old.destroyed = true;
            return rect;
        }

        /// <summary>A slash-separated path from a root object, or a name anywhere; active objects only.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/', 2);
            foreach (GameObject go in EngineLoop.liveObjects)
            {
                if (go.destroyed || go.name != parts[0] || (parts.Length > 1 && go.transform.parent != null))
                {
                    continue;
                }
                GameObject found = parts.Length > 1 ? go.transform.Find(parts[1])?.gameObject : go;
                if (found != null && found.activeInHierarchy)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
