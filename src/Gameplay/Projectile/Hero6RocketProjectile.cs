/*
 * Drives a rocket that flies straight until its child target finder reports an enemy, then steers
 * toward that enemy. It explodes on arrival, on impact, when broken or when its lifetime runs out.
 * FixedUpdate counts down the lifetime and, in TargetDetected mode, steers through TargetMove.
 * Each explosion hides the visual, enlarges the impacter box for about one frame, plays an effect
 * and sound, and deactivates the object after a delay; both Launch overloads undo all of this so a
 * pooled rocket can fly again.
 */
using UnityEngine;
using Gameplay.Combat;
using Gameplay.Data;

namespace Gameplay.Projectile
{
    public class Hero6RocketProjectile : Projectile
    {
        [SerializeField] protected Transform visual;
        [SerializeField] protected Hero6RocketTargetFinder targetFinder;
        [SerializeField] private ParticleSystem fxExplose;
        [SerializeField] private Vector2 originSize;
        [SerializeField] private Vector2 exploseSize;
        private BoxCollider2D impacterBox;

        [SerializeField] private AudioSource sfxFire;
        [SerializeField] private AudioSource sfxImpact;

        protected override void Awake()
        {
            base.Awake();
            targetFinder.onTargetFound += OnTargetFound;
            // Detaching the effect lets it stay and play at the blast point after the rocket is
            // hidden and deactivated.
            fxExplose.transform.SetParent(null);
            if (impacter != null)
            {
                impacterBox = impacter.GetComponent<BoxCollider2D>();
            }
        }

        protected override void FixedUpdate()
        {
            timeLife -= Time.fixedDeltaTime;
            if (timeLife < 0)
            {
                OnReachTarget();
                return;
            }

            switch (shotType)
            {
                case ShotType.Free:
                    break;
                case ShotType.TargetDetected:
                    TargetMove();
                    // The rocket explodes once it is within rangeToReachTarget; TargetMove has
                    // already exploded it when the target is lost.
                    if (target != null && RangeToTarget() < rangeToReachTarget)
                    {
                        OnReachTarget();
                    }

                    break;
            }
        }

        /// <summary>
        /// Disabling the finder at once keeps the first target found, so later triggers cannot
        /// change it.
        /// </summary>
        void OnTargetFound(Transform transform)
        {
            target = transform;
            shotType = ShotType.TargetDetected;
            targetFinder.SetActive(false);
        }

        protected override void OnReachTarget()
        {
            // Grows the impacter to exploseSize, switches it off Time.deltaTime seconds later
            // (about one frame), and keeps the object alive 1.5 s so the effect and sound can
            // finish. Setting enabled to false stops FixedUpdate from exploding the rocket again.
            visual.gameObject.SetActive(false);
            SetImpacterSize(exploseSize);
            Invoke(nameof(DisableImpacter), Time.deltaTime);
            Stop();
            Invoke(nameof(DisableObject), 1.5f);
            fxExplose.transform.position = this.transform.position;
            fxExplose.Play();
            this.enabled = false;
            PlaySfxImpact();
        }

        public override void Launch(Vector3 startPos, Vector2 direction, float speed, float timeLife)
        {
            target = null;
            targetFinder.SetActive(true);
            shotType = ShotType.Free;
            this.timeLife = timeLife;
            this.speed = speed;
            transform.position = startPos;
            transform.localEulerAngles = Vector3.zero;
            visual.gameObject.SetActive(true);
            this.enabled = true;
            SetActive(true);
            SetImpacterSize(originSize);
            impacter.SetActive(true);

            // In Free mode FixedUpdate never touches velocity, so the rocket keeps this heading
            // until a target is found.
            rigid2d.velocity = (direction * speed);
            CancelInvoke(nameof(DisableObject));
            visual.localEulerAngles = Vector3.zero;
            if (stat != null)
            {
                stat.OnEnableComponent();
            }

            PlaySfxFire();
        }

        public override void Launch(Vector3 startPos, Transform target, float speed)
        {
            base.Launch(startPos, target, speed);
            targetFinder.SetActive(true);
            visual.gameObject.SetActive(true);
            // Like the straight launch, undoes a previous explosion; the homing flight has no
            // lifetime and ends at its target.
            this.timeLife = float.PositiveInfinity;
            this.enabled = true;
            SetImpacterSize(originSize);
            CancelInvoke(nameof(DisableObject));
            PlaySfxFire();
        }

        protected override void OnBroke()
        {
            base.OnBroke();
            visual.gameObject.SetActive(false);
            SetImpacterSize(exploseSize);
            Invoke(nameof(DisableImpacter), Time.deltaTime);
            Stop();
            Invoke(nameof(DisableObject), 1f);
            fxExplose.transform.position = this.transform.position;
            fxExplose.Play();
            this.enabled = false;
            PlaySfxImpact();
        }

        protected override void TargetMove()
        {
            if (target != null)
            {
                // The z of the cross product gives the signed turn. Facing right with the target
                // straight above, -direction is (0,-1,0), and its cross with (1,0,0) has z = 1, a
                // counterclockwise turn toward the target. A target dead ahead gives 0 and no
                // turn. Velocity always follows the current facing.
                Vector3 direction = (target.position - transform.position).normalized;
                // https://forum.unity.com/threads/shortest-rotation-direction.397866/
                float cross = Vector3.Cross(-direction, transform.right).z;
                rigid2d.angularVelocity = cross * rotateSpeed;
                rigid2d.velocity = transform.right * speed;
            }
            else
            {
                OnReachTarget();
            }
        }

        protected override void OnImpact()
        {
            OnReachTarget();
        }

        /// <summary>
        /// impacterBox is set in Awake only when impacter exists.
        /// </summary>
        void SetImpacterSize(Vector2 sizeVector2)
        {
            impacterBox.size = sizeVector2;
        }

        void DisableImpacter()
        {
            impacter.SetActive(false);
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
