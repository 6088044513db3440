/*
 * Shows the leaderboard canvas when it is the requested one and hides it on any other request.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Publish
{
    public class CanvasLeaderBoard : MenuCanvas
    {
        protected override void InvokeCanvasCallback(EMenuCanvas canvas)
        {
            if (thisCanvas == canvas)
            {
                if (!isShowing)
                {
                    // The flag is set before the delayed show, so a second request during
                    // delayShow schedules nothing.
                    isShowing = true;
                    Invoke(HashAnim.showCanvas, delayShow);
                }
                
 

            }
            else
            {
                if (isShowing == true)
                {
                    HideCanvas();
                    isShowing = false;
                }
            }
        }
    }
}
