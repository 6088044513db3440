/*
 * Central switch for the menu canvases and the jump into gameplay. Awake stores the static
 * instance and calls InitCanvas on every entry of listCanvas. Start waits 0.3 s, then broadcasts
 * MAINMENU through the static invokeMenuCanvasEvent and resets the main character data. A canvas
 * request goes to every subscriber; the canvas callbacks shown compare it with their own canvas to
 * show or hide. LoadGameplay broadcasts NONE, runs each loadGameplayEvent entry and sets the final
 * skill index. A coroutine then plays a sound, waits and loads the gameplay scene behind the
 * loading cover.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace Publish
{
    public class CanvasController : MonoBehaviour
    {
        #region Field

        public delegate void InvokeMenuCanvas(EMenuCanvas canvas);

        public static event InvokeMenuCanvas invokeMenuCanvasEvent;

        public List<MenuCanvas> listCanvas = new List<MenuCanvas>();

        public UnityEvent[] loadGameplayEvent;


        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so Instance is null before Awake and after this
        /// object is destroyed.
        /// </summary>
        static CanvasController instance = null;

        #endregion

        public static CanvasController Instance
        {
            get { return instance; }
        }


        #region Monobehaviours Callback

        void Awake()
        {
            instance = this;
            for (int i = 0; i < listCanvas.Count; i++)
            {
                listCanvas[i].InitCanvas();
            }
        }

        IEnumerator Start()
        {
            yield return new WaitForSeconds(0.3f);
            InvokeSpecifyCanvas(EMenuCanvas.MAINMENU);
            ScriptableObjectData.MainCharacterData.ResetData();
        }

        void OnDestroy()
        {
            instance = null;
            // The event is static and outlives this object; clearing it drops every handler so
            // none is called after the scene holding them is gone.
            invokeMenuCanvasEvent = null;
        }

        #endregion

        #region Other

        public void InvokeSpecifyCanvas(EMenuCanvas canvas)
        {
            // With no subscribers the request is dropped without effect.
            if (invokeMenuCanvasEvent != null)
            {
                invokeMenuCanvasEvent.Invoke(canvas);
            }
        }

        public void LoadGameplay()
        {
            InvokeSpecifyCanvas(EMenuCanvas.NONE);

            for (int i = 0; i < loadGameplayEvent.Length; i++)
            {
                // A throwing entry only logs its index; the exception itself is discarded and the
                // remaining entries still run.
                try
                {
                    loadGameplayEvent[i].Invoke();
                }
                catch
                {
                    Debug.LogError("LoadGameplayEvent " + i + " Error");
                }

            }
            ScriptableObjectData.MainCharacterData.SetFinalSkillIndex();

            StartCoroutine(DoLoadSceneGameplayCoroutine());
        }
        public IEnumerator DoLoadSceneGameplayCoroutine()
        {
            // The loading cover appears about 3.5 s after LoadGameplay: 1 s, the sound, then 2.5
            // s.
            yield return new WaitForSeconds(1);
            GetComponent<SFXSoundPlayer>().MakeSFXPlayerSound(2);
            yield return new WaitForSeconds(2.5f);
            // The scene load is passed as a callback, so it runs when ShowLoading invokes it
            // rather than at this line.
            ScreenCover.ShowLoading(() => SceneManager.LoadScene(GameScene.GAMEPLAY), ScriptableObjectData.GameplayConstructor.HeroID + 1);
        }
        #endregion

    }
}
