/*
 * Snaps the horizontal hero icon strip to fixed content positions and tells CanvasHero which
 * character to show. A direct selection, or a release after dragging, tweens contentRectTrans to
 * the target ID's scrollRectX entry over 0.25 seconds. On completion it starts
 * CanvasHero.SwitchCharacterPreview if that ID differs from the one on display. Canvas switches
 * toggle icon scaling and reset the strip to the chosen hero.
 */
namespace Publish
{
    using System.Collections.Generic;
    using DG.Tweening;
    using UnityEngine;

    public class ScrollViewIconCharacter : MonoBehaviour
    {
        public float xPos;

        public CanvasHero canvasHero;

        public RectTransform contentRectTrans;

        public List<Transform> listIconTransform;

        /// <summary>
        /// Content x position for each hero ID, used as the snap tween target.
        /// </summary>
        public List<int> scrollRectX;

        public List<IconCharacterButton> listIconCharacterButton;

        private Tweener moveScrollTweener;

        private void Start()
        {
            CanvasController.invokeMenuCanvasEvent += InvokeCanvasCallback;
            // The strip starts at the chosen hero's position.
            this.contentRectTrans.anchoredPosition3D = new Vector3(this.scrollRectX[ScriptableObjectData.GameplayConstructor.HeroID], 0f, 0f);
        }

        public void SelectSpecificCharacter(int characterID)
        {
            // Any running snap is killed so that only the newest target is tweened.
            moveScrollTweener.Kill();
            moveScrollTweener = DG.Tweening.DOTween.To(() =>
            {
                return contentRectTrans.anchoredPosition3D.x;
            }, (x) =>
            {
                contentRectTrans.anchoredPosition3D = new Vector3(x, 0f, 0f);
            }, this.scrollRectX[characterID], 0.25f).OnComplete(() =>
            {
                if (characterID != canvasHero.currentShowedID)
                {
                    StartCoroutine(this.canvasHero.SwitchCharacterPreview(characterID));
                }
            });
        }

        /// <summary>
        /// Event Scroll View
        /// </summary>
        public void PointerUp()
        {
            moveScrollTweener.Kill();
            // Only icons within 10 units of xPos qualify. If none does, moveIndex stays 0 and the
            // strip snaps to the first hero.
            float findMinDistanceFromXPos = 10f;
            int moveIndex = 0;
            // Calculate Character Will Be Selected By Find Minimum Distance Icon To xPos Of Pivot
            for (int i = 0; i < listIconTransform.Count; i++)
            {
                if (Mathf.Abs(listIconTransform[i].position.x - this.xPos) < findMinDistanceFromXPos)
                {
                    findMinDistanceFromXPos = Mathf.Abs(listIconTransform[i].position.x - this.xPos);
                    moveIndex = i;
                }
            }
            moveScrollTweener = DG.Tweening.DOTween.To(() =>
            {
                return contentRectTrans.anchoredPosition3D.x;
            }, (x) =>
            {
                contentRectTrans.anchoredPosition3D = new Vector3(x, 0f, 0f);
            }, this.scrollRectX[moveIndex], 0.25f).OnComplete(() =>
            {
                if (moveIndex != canvasHero.currentShowedID)
                {
                    StartCoroutine(this.canvasHero.SwitchCharacterPreview(moveIndex));
                }
            });
        }

        /// <summary>
        /// Event Scroll View
        /// </summary>
        public void PointerDown()
        {
            // Stops a running snap so the tween does not keep moving the content while the user
            // drags.
            moveScrollTweener.Kill();
        }

        private void InvokeCanvasCallback(EMenuCanvas canvas)
        {
            // Leaving the hero canvas disables every IconCharacterButton, which stops their
            // per-frame scaling. Returning re-enables them and jumps the strip to the chosen hero.
            if (canvas != EMenuCanvas.CHARACTER)
            {
                foreach (var iconChar in listIconCharacterButton)
                {
                    iconChar.enabled = false;
                }
                return;
            }
            contentRectTrans.anchoredPosition3D = new Vector3(this.scrollRectX[ScriptableObjectData.GameplayConstructor.HeroID], 0f, 0f);
            foreach (var iconChar in listIconCharacterButton)
            {
                iconChar.enabled = true;
            }
        }

        private void OnDestroy()
        {
            // Unsubscribes from the static event so it keeps no handler for a destroyed object.
            CanvasController.invokeMenuCanvasEvent -= InvokeCanvasCallback;
        }
    }
}
