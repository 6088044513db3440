/*
 * An enemy projectile that fires toward the player. On each activation it shows a random sprite,
 * and on impact it runs whatever callback the last FireOnPlayer call supplied.
 */
using System;
using UnityEngine;

namespace Gameplay.Combat
{
    public class Boss5Projectile : EnemyProjectile
    {
        /// <summary>
        /// Starts as an empty action so that an impact before any FireOnPlayer call does nothing
        /// instead of failing.
        /// </summary>
        Action onImpact = () => { };

        [SerializeField]
        private Sprite[] visualSprite;
        private SpriteRenderer spriteRenderer;
        private void SetRandomVisual()
        {
            spriteRenderer.sprite = visualSprite[UnityEngine.Random.Range(0, visualSprite.Length)];
        }

        protected override void Awake()
        {
            base.Awake();
            // Awake runs before the first OnEnable, so the renderer is cached before
            // SetRandomVisual needs it.
            spriteRenderer = visualProjectile.GetComponent<SpriteRenderer>();
        }

        void OnEnable()
        {
            SetRandomVisual();
        }

        protected override void OnImpact()
        {
            if (onImpact != null) { onImpact(); }
        }

        public void FireOnPlayer(Vector3 firePos, Action onImpactAction)
        {
            // If the object was inactive, activating it here triggers OnEnable and a new random
            // sprite; the child parts are then reset to their launch state, with the explosion
            // hidden.
            gameObject.SetActive(true);

            if (trapBody != null) { trapBody.SetActive(true); }
            if (impacter != null) { impacter.SetActive(true); }
            if (visualProjectile != null) { visualProjectile.SetActive(true); }
            if (explose != null) { explose.SetActive(false); }

            trans.position = firePos;
            // The direction is not normalised, so speed grows with distance. For example, the
            // player 4 units to the right, an offset of (0,1) and a speed of 2 give a velocity of
            // (8,2).
            var launchDir = ComponentCacher.PlayerTrans.position - firePos + offsetPlayerTarget;
            rigid2D.velocity = launchDir * speed;
            if (isLookAtTarget) { LookAtTarget(ComponentCacher.PlayerTrans.position); }
            // Replaces the previous callback; a null action is allowed because OnImpact checks
            // before calling it.
            onImpact = onImpactAction;
        }
    }
}
