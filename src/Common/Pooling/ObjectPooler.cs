/*
 * Keeps a list of instantiated copies for each prefab and hands out one that is inactive in the
 * hierarchy, growing the list when none is free. A scene-wide instance is found or created lazily
 * through Instance. GetPooledObject is the entry point. An unknown prefab goes to
 * CreateNewPoolItem, which fills initAmount inactive copies and then calls GetPooledObject again.
 * A known prefab with no free copy goes to CreateMoreInstance, which appends one new copy. A
 * returned object counts as free until it is activated, so callers must activate it before asking
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common.Pooling
{
    public class ObjectPooler : MonoBehaviour
    {

        private static ObjectPooler instance;
        /// <summary>
        /// Keyed by the prefab's GetInstanceID, so each distinct prefab asset has its own list.
        /// </summary>
        private Dictionary<int, List<GameObject>> pooler = new Dictionary<int, List<GameObject>>();

        public static ObjectPooler Instance {
            get {
                if (null == instance) {
                    instance = GameObject.FindObjectOfType<ObjectPooler>();
                    if (null == instance) {
                        GameObject container = new GameObject();
                        container.name = "ObjectPooler";
                        instance = container.AddComponent<ObjectPooler>();
                    }
                }
                return instance;
            }
            private set {
                instance = value;
            }
        }
        private void Awake()
        {
            // A second pooler in the scene destroys its own GameObject, leaving the first one as
            // the instance.
            if ((Instance != null) && (Instance != this))
            {
                Destroy(this.gameObject);
                return;
            }
            Instance = this;

        }
        void OnDestroy()
        {
            // Clears the static reference so the next Instance access searches the scene or
            // creates a pooler again.
            instance = null;
        }

        GameObject CreateMoreInstance(ObjectPoolItem objectPoolItem)
        {
            List<GameObject> objects;
            int keyIndex = objectPoolItem.poolItem.GetInstanceID();
            if (pooler.TryGetValue(keyIndex, out objects))
            {
                GameObject newObject = Instantiate<GameObject>(objectPoolItem.poolItem);
                objects.Add(newObject);
                pooler[keyIndex] = objects;
                return newObject;
            }
            else
            {
                return CreateNewPoolItem(objectPoolItem);
            }
        }


        GameObject CreateNewPoolItem(ObjectPoolItem objectPoolItem)
        {

            int keyIndex = objectPoolItem.poolItem.GetInstanceID();
            if (!pooler.ContainsKey(keyIndex))
            {

                List<GameObject> objects = new List<GameObject>();
                // With initAmount zero or negative the list starts empty, and the recursive
                // GetPooledObject call then falls through to CreateMoreInstance, which adds
                // exactly one copy.
                for (int i = 0; i < objectPoolItem.initAmount; i++)
                {
                    GameObject newObject = Instantiate<GameObject>(objectPoolItem.poolItem);
                    newObject.SetActive(false);
                    objects.Add(newObject);
                }
                pooler[keyIndex] = objects;
            }

            return GetPooledObject(objectPoolItem);
        }

        public GameObject GetPooledObject(ObjectPoolItem objectPoolItem)
        {
            int keyIndex = objectPoolItem.poolItem.GetInstanceID();
            if (pooler.ContainsKey(keyIndex))
            {
                List<GameObject> objects = pooler[keyIndex];
                foreach (GameObject pooledObject in objects)
                {
                    if (!pooledObject.activeInHierarchy)
                    {
                        return pooledObject;
                    }
                }
                return CreateMoreInstance(objectPoolItem);
            }
            return CreateNewPoolItem(objectPoolItem);
        }
    }

    [System.Serializable]
    public class ObjectPoolItem
    {
        public GameObject poolItem;
        public int initAmount;
    }
}
