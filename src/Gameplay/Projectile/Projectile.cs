/*
 * Projectile that either flies straight for a limited lifetime or homes on a target transform,
 * moving through Rigidbody2D velocity. Launch sets the mode, position and speed and re-arms the
 * hitbox, and FixedUpdate then counts down life or steers on each physics step. When a hitbox is
 * set, any trigger contact stops and hides the projectile. Running out of health calls OnBroke,
 * which subclasses may fill in.
 */
using UnityEngine;
using Gameplay.Combat;
using Gameplay.Character;

namespace Gameplay.Projectile
{
    public class Projectile : MonoBehaviour, IProjectile
    {
        [SerializeField]
        protected SkillImpacter impacter;

        [SerializeField]
        protected Stat stat;

        [SerializeField]
        protected Body body;

        [SerializeField]
        protected Rigidbody2D rigid2d;

        [SerializeField]
        protected float speed = 0;
        [SerializeField]
        protected float timeLife = 0;

        protected const int directionShot = 1;
        protected const int targetShot = 2;

        /// <summary>
        /// Stays 0 until a Launch call, so FixedUpdate does nothing for a projectile that was never
        /// launched.
        /// </summary>
        protected int shotType;

        protected Transform target;
        [SerializeField]
        protected Vector3 currentDir;

        [SerializeField]
        protected float rotateSpeed;

        [SerializeField]
        protected float rangeToReachTarget = 0.2f;

        protected virtual void Awake()
        {
            if(impacter != null)
            {
                impacter.onImpact += this.OnImpact;
            }
            if (stat != null)
            {
                stat.OnRunOutOfHealth += this.OnBroke;
            }
        }

        protected virtual void FixedUpdate()
        {
            switch (shotType)
            {
                case directionShot:
                    DirectionMove();
                    break;
                case targetShot:
                    TargetMove();
                    // RangeToTarget returns 0 for a null target, so a lost target also counts as
                    // reached here.
                    if (RangeToTarget() < rangeToReachTarget)
                    {
                        OnReachTarget();
                    }
                    break;
            }
        }

        protected virtual void OnImpact()
        {
            // Both Launch overloads turn the hitbox back on, so this only lasts until the next
            // launch.
            if (impacter != null)
            {
                impacter.SetActive(false);
            }
            this.Stop();
            gameObject.SetActive(false);
        }

        protected virtual void OnBroke()
        {
        
        }

        protected virtual void Stop()
        {
            rigid2d.velocity = Vector2.zero;
        }

        public virtual void Launch(Vector3 startPos, Vector2 direction, float speed, float timeLife)
        {
            this.speed = speed;
            this.shotType = directionShot;
            transform.position = startPos;
            this.timeLife = timeLife;
            SetActive(true);

            // Velocity is set once here and DirectionMove never changes it; direction is not
            // normalised, so its length scales the speed.
            rigid2d.velocity = direction * speed;
            if(impacter != null)
            {
                impacter.SetActive(true);
            }
            currentDir = direction;
        }

        /// <summary>
        /// A homing shot leaves timeLife as it was, and it has no lifetime check. Velocity stays at
        /// its old value until the first TargetMove.
        /// </summary>
        public virtual void Launch(Vector3 startPos, Transform target, float speed)
        {
            this.shotType = targetShot;
            transform.position = startPos;
            // Homing shots start with zero rotation; callers can set an angle afterwards with
            // SetAngle.
            transform.localEulerAngles = Vector3.zero;
            this.target = target;
            this.speed = speed;
            SetActive(true);
            if(impacter != null)
            {
                impacter.SetActive(true);
            }
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        protected virtual void OnTimeLifeOver()
        {
            this.SetActive(false);
        }

        protected virtual void DirectionMove()
        {
            // Counted per physics step: a timeLife of 2 with a 0.02 s fixed step lasts about 100
            // steps before the projectile hides.
            timeLife -= Time.fixedDeltaTime;
            if (timeLife < 0)
            {
                OnTimeLifeOver();
            }
        }

        protected virtual void TargetMove()
        {
            if(target != null)
            {
                Vector3 direction = target.position - transform.position;

                // Inside FixedUpdate, Time.deltaTime equals the fixed step, so rotateSpeed 5 at
                // 0.02 s moves currentDir 10% of the way toward the offset each step; Vector2.Lerp
                // also drops z.
                currentDir = Vector2.Lerp(currentDir, direction, Time.deltaTime * rotateSpeed);


                // Only the direction comes from currentDir; normalising keeps the speed the same
                // however far away the target is.
                rigid2d.velocity = (Vector2)currentDir.normalized * speed;
            }
            else
            {
                OnReachTarget();
            }
        }

        protected float RangeToTarget()
        {
            if(target != null)
            {
                return (target.position - transform.position).magnitude;
                
            }
            return 0;
        }

        protected virtual void OnReachTarget()
        {
        }

        protected void DisableObject()
        {
            this.SetActive(false); 
        }

        public virtual bool IsActive()
        {
            return gameObject.activeInHierarchy;
        }

        public virtual void SetAngle(Vector3 angle)
        {
            transform.localEulerAngles = angle;
        }

    }
}
