/*
 * Runs a rocket that explodes the same way whether it hits something, breaks or outlives its
 * lifetime. It reports each explosion point through onExploseAtPos so the skill can spawn
 * fragments there.
 */
using System;
using UnityEngine;

namespace Gameplay.Projectile
{
    public class StarRocketProjectile : Projectile
    {
        [SerializeField] protected GameObject visual;
        [SerializeField] private ParticleSystem fxExplose;

        [SerializeField] private AudioSource sfxFire;
        [SerializeField] private AudioSource sfxImpact;

        /// <summary>
        /// Starts as an empty handler, so Explose can call it even with no subscriber.
        /// </summary>
        public Action<Vector3> onExploseAtPos = (a) => { };

        protected override void Awake()
        {
            base.Awake();
            fxExplose.transform.SetParent(null);
        }

        protected override void OnImpact()
        {
            Explose();
        }

        protected override void OnBroke()
        {
            Explose();
        }

        /// <summary>
        /// Turning off the script and impacter and disabling the soft body stop further hits. The
        /// object itself stays active for 1 s so the effect and sound can finish.
        /// </summary>
        void Explose()
        {
            this.enabled = false;
            if (impacter != null)
            {
                impacter.SetActive(false);
            }

            if (body != null)
            {
                body.EnableSoftBody(false);
            }

            visual.SetActive(false);
            fxExplose.transform.position = this.transform.position;
            fxExplose.Play();
            onExploseAtPos(this.transform.position);
            PlaySfxImpact();
            Invoke(nameof(DisableObject), 1f);
        }

        public override void Launch(Vector3 startPos, Vector2 direction, float speed, float timeLife)
        {
            // Re-enabled before base.Launch, undoing what an earlier Explose turned off on this
            // pooled rocket.
            this.enabled = true;
            visual.SetActive(true);
            base.Launch(startPos, direction, speed, timeLife);

            if (stat != null)
            {
                stat.OnEnableComponent();
            }

            PlaySfxFire();
        }

        protected override void OnTimeLifeOver()
        {
            Explose();
        }

        void PlaySfxFire()
        {
            SoundManager.PlaySound(sfxFire);
        }

        void PlaySfxImpact()
        {
            SoundManager.StopSound(sfxFire);
            SoundManager.PlaySound(sfxImpact);
        }
    }
}
