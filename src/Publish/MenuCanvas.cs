/*
 * Base menu panel that shows itself when the shared canvas event names its own EMenuCanvas value
 * and hides when any other value is raised. InitCanvas must run before any event can reach it.
 * Showing is delayed by delayShow through Invoke of the method named by HashAnim.showCanvas.
 * Hiding only plays an animation, and the object is deactivated only in OnFinishHideCanvas.
 */
using UnityEngine;

namespace Publish
{
    public class MenuCanvas : MonoBehaviour
    {
        public EMenuCanvas thisCanvas;
        public bool isShowing = false;
        [SerializeField]
        protected Animator anim;

        public float delayShow = 0.3f;

        public virtual void InitCanvas()
        {
            CanvasController.invokeMenuCanvasEvent += InvokeCanvasCallback;
        }

        protected virtual void InvokeCanvasCallback(EMenuCanvas canvas)
        {

            if (thisCanvas == canvas)
            {
                if (!isShowing)
                {
                    isShowing = true;
                    // The isShowing check stops repeated events for the same canvas from queuing
                    // the show again.
                    Invoke(HashAnim.showCanvas, delayShow);
                }
            }
            else
            {
                if (isShowing)
                {
                    HideCanvas();
                    isShowing = false;
                }
            }
        }

        /// <summary>
        /// Casts the int to EMenuCanvas and hands it to CanvasController.
        /// </summary>
        public void SwitchToCanvas(int canvas)
        {
            CanvasController.Instance.InvokeSpecifyCanvas((EMenuCanvas)canvas);
        }

        public virtual void ShowCanvas()
        {
            this.gameObject.SetActive(true);
            anim.Play(HashAnim.hashShowCanvas);
            AnalyticsManager.OnClickMainMenuAnalytic(thisCanvas.ToString());
        }

        public virtual void HideCanvas()
        {
            anim.Play(HashAnim.hashHideCanvas);
        }

        public virtual void OnFinishHideCanvas()
        {
            this.gameObject.SetActive(false);
        }
    }
}
