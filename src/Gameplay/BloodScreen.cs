/*
 * Flashes a UI Image on each PlayerHealth.playerHit: it fades to 0.9 alpha in 0.1 s, fades out
 * over splashDuration, then is disabled. Smear screens first jump to a random spot and angle.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Gameplay
{
	public class BloodScreen : MonoBehaviour
	{
		private RectTransform rectTransform;
		private Image image;

		public bool isSmear;
		public float splashDuration;

		void Awake ()
		{
			image = GetComponent<Image> ();

			// Fetched only when isSmear is already set at Awake.
			if (isSmear) {
				rectTransform = GetComponent<RectTransform> ();
			}

			PlayerHealth.playerHit += MakeSplash;
		}

		void OnDestroy ()
		{
			PlayerHealth.playerHit -= MakeSplash;
		}

		public void MakeSplash ()
		{
			if (isSmear) {
				// The int overload of Range excludes the max, so x runs from -650 to 649 and y
				// from -350 to 349.
				rectTransform.anchoredPosition3D = new Vector3 (Random.Range (-650, 650), Random.Range (-350, 350), 0);
				rectTransform.localEulerAngles = new Vector3 (0, 0, Random.Range (0, 360));
			}

			image.enabled = true;
			image.DOFade (0.9f, 0.1f).OnComplete (() => {
				image.DOFade (0f, splashDuration).OnComplete (() => {
					image.enabled = false;
				});
			});
		}
	}
}
