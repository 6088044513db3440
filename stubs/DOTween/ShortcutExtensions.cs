// Stand-in for DOTween's shortcut tweens on Transform, CanvasGroup and Image, and DOKill.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOKill(this Component target)
        {
            DOTween.Kill(target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.Play(target, duration, () =>
            {
                Vector3 from = target.localScale;
                Vector3 to = new Vector3(endValue, endValue, endValue);
                return t => target.localScale = Vector3.LerpUnclamped(from, to, t);
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Play(target, duration, () =>
            {
                float from = target.localPosition.y;
                return t =>
                {
                    Vector3 position = target.localPosition;
                    position.y = from + (endValue - from) * t;
                    target.localPosition = position;
                };
            });
        }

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
