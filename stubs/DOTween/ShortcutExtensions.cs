// Stand-in for DOTween's shortcut tweens on Transform, and DOKill.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOTween's DOKill also takes an optional complete flag and returns the kill count; this
        /// stub has neither.
        /// </summary>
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
    }
}
