/*
 * Grows the height of its hit box as it flies over its lifetime, and turns the box off when the
 * lifetime ends.
 */
using UnityEngine;
using Gameplay.Combat;
using Gameplay.Data;
using DG.Tweening;

namespace Gameplay.Projectile
{
    public class Hero6StormImpactor : Projectile
    {
        [SerializeField] BoxCollider2D boxImpactor;
        [SerializeField] float minSize = 1f;
        [SerializeField] float maxSize = 10f;
        DG.Tweening.Tweener tweener;
        public override void Launch(Vector3 startPos, Vector2 direction, float speed, float timeLife)
        {
            base.Launch(startPos, direction, speed, timeLife);
            TweenBox();
        }

        /// <summary>
        /// Kills a running tween first, so a reused impactor restarts from minSize. With minSize 1,
        /// maxSize 10 and timeLife 0.5, the height goes from 1 to 10 in half a second while the
        /// width stays the same.
        /// </summary>
        void TweenBox()
        {
            if (tweener != null)
                tweener.Kill();
            boxImpactor.size = new Vector2(boxImpactor.size.x, minSize);
            boxImpactor.enabled = true;
            tweener = DG.Tweening.DOTween.To(() => minSize,
                y => boxImpactor.size = new Vector2(boxImpactor.size.x, y), maxSize, timeLife);
        }

        protected override void OnTimeLifeOver()
        {
            base.OnTimeLifeOver();
            boxImpactor.enabled = false;
        }
    }
}
