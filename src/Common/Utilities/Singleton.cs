/*
 * Generic base for MonoBehaviour singletons. Instance returns an existing T found in the scene, or
 * creates one on a new GameObject that is kept across scene loads. The quitting flag is static per
 * closed type. Once that T receives OnApplicationQuit, Instance for T returns null, so callers
 * during shutdown must check for null.
 */
using UnityEngine;
namespace Common.Utilities
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        /// <summary>
        /// The instance.
        /// </summary>
        private static T _instance;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static T Instance
        {
            get
            {
                if (applicationIsQuitting)
                {
                    return null;
                }
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = (T)FindObjectOfType(typeof(T));
                        // When several T objects exist, the first one found is cached and returned
                        // as is.
                        if (FindObjectsOfType(typeof(T)).Length > 1)
                        {
                            return _instance;
                        }

                        if (_instance == null)
                        {
                            var singleton = new GameObject();
                            _instance = singleton.AddComponent<T>();
                            singleton.name = "(singleton) " + typeof(T).ToString();

                            // Only a created object is marked DontDestroyOnLoad; one found in the
                            // scene is not.
                            DontDestroyOnLoad(singleton);
                        }
                    }

                    return _instance;
                }
            }
        }

        public void OnApplicationQuit()
        {
            applicationIsQuitting = true;
        }

        private static object _lock = new object();
        private static bool applicationIsQuitting = false;
    }
}
