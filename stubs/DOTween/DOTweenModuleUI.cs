// Stand-in for DOTween's UI module (DOTweenModuleUI): the fade of a CanvasGroup or an Image, and an Image's fill.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Play(target, duration, () =>
            {
                float from = target.alpha;
                return t => target.alpha = from + (endValue - from) * t;
            });
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.Play(target, duration, () =>
            {
                float from = target.color.a;
                return t =>
                {
                    Color color = target.color;
                    color.a = from + (endValue - from) * t;
                    target.color = color;
                };
            });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Mathf.Clamp01(endValue);
            return DOTween.Play(target, duration, () =>
            {
                float from = target.fillAmount;
                return t => target.fillAmount = from + (endValue - from) * t;
            });
        }
    }
}
