/*
 * Full-screen loading fade. ShowLoadingImage fades a canvas group in; the coroutine then shows the
 * loading image, runs the caller's action, waits 0.1 s, hides the image and fades out before
 * deactivating the object. A positive texture id swaps in a per-hero sprite loaded from Resources
 * for that run only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Utilities;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace UI.ScreenCover
{
	public class LoadingCover:MonoBehaviour
	{
		[SerializeField]
		private Image loadingImage;
		[SerializeField]
		private CanvasGroup canvasGroup;

		private float fadeDuration = 0.4f;

		public void ShowLoadingImage(Action action, int loadingTextureId = -1)
		{
			canvasGroup.alpha = 0;
			gameObject.SetActive(true);
			// The coroutine starts only once the fade-in completes, so the action runs behind a
			// fully opaque cover.
			canvasGroup.DOFade(1.0f, fadeDuration).OnComplete(() => { StartCoroutine(DoLoadingFadeEffect(action, loadingTextureId)); });
		}
		private IEnumerator DoLoadingFadeEffect(Action action, int loadingTextureId = -1)
		{
			Sprite loadingTexture = null;
			Sprite defaultTexture = loadingImage.sprite;

			// Only the id's sign matters. The path uses the current hero id plus one, so a HeroID
			// of 2 loads "Loading Image/Loading Hero 3".
			if (loadingTextureId > 0)
			{
				loadingTexture = Resources.Load<Sprite>(string.Format("Loading Image/Loading Hero {0}",
					ScriptableObjectData.GameplayConstructor.HeroID + 1));
				if (loadingTexture != null)
				{
					loadingImage.sprite = loadingTexture;
				}
				else
				{
					Debug.LogErrorFormat("Loading Hero {0} nulll", ScriptableObjectData.GameplayConstructor.HeroID + 1);
				}
			}

			loadingImage.gameObject.SetActive(true);
			// The action runs synchronously while the image is visible. The 0.1 s wait follows it.
			action.Invoke();
			yield return new WaitForSeconds(0.1f);
			loadingImage.gameObject.SetActive(false);
			canvasGroup.DOFade(0.0f, fadeDuration).OnComplete(() =>
			{
				gameObject.SetActive(false);
				// Only the hero (positive id) case puts the default sprite back and unloads
				// loadingTexture.
				if (loadingTextureId > 0)
				{
					loadingImage.sprite = defaultTexture;
					Resources.UnloadAsset(loadingTexture);
				}
			});
		}
	}
}
