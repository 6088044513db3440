using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Gameplay
{
	public class MultiKillScreen : MonoBehaviour
	{
		private Image image;
		private RectTransform rectTrans;
		public string audioName;

		void Awake ()
		{
			image = GetComponent<Image> ();
			rectTrans = GetComponent<RectTransform> ();
		}

		/// <summary>
		/// Fades in over 0.2 s and out over 1 s; the scale pops back to 1 over 0.1 s alongside.
		/// </summary>
		public void MakeEffect ()
		{
			// An effect still playing is cut short, so its end does not hide this one.
			image.DOKill ();
			rectTrans.DOKill ();
			image.enabled = true;
			image.DOFade (1f, 0.2f).OnComplete (() => {
				image.DOFade (0f, 1f).OnComplete (() => {
					// Scale is reset to 1.2 at the end so the next call shrinks it to 1 again.
					rectTrans.localScale = Vector3.one * 1.2f;
					image.enabled = false;
				});
			});
			rectTrans.DOScale (1f, 0.1f);
		}
	}
}
