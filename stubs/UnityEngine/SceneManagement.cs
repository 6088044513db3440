// Stand-in for UnityEngine.SceneManagement: scenes are built by the builders registered with EngineLoop.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Unity's LoadSceneMode also has Additive; this stub has only Single, so every sceneLoaded
    /// handler is given Single.
    /// </summary>
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Outside a frame the scene loads at once; inside a frame, at its end.</summary>
        public static void LoadScene(string sceneName)
        {
            EngineLoop.LoadScene(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(EngineLoop.activeScene);
        }

        internal static void RaiseSceneLoaded(Scene scene)
        {
            if (sceneLoaded == null)
            {
                return;
            }
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                try
                {
                    handler(scene, LoadSceneMode.Single);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void ClearHandlers()
        {
            sceneLoaded = null;
        }
    }
}
