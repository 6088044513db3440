/*
 * Acts as a projectile that first threatens the player through playerImpacter. When its body is
 * hit, it is knocked to the right and switches to damaging enemies through enemyImpacter. Any
 * impact hides the visual, stops the motion, shakes the camera, plays the explosion and
 * deactivates the object two seconds later. It also deactivates at once when it is more than 10
 * units from the camera horizontally. OnEnable restores the starting state, so each re-enable
 * begins as a player threat again.
 */
using Gameplay.Combat;
using UnityEngine;

namespace Gameplay
{
    public class BomBoss3 : MonoBehaviour
    {
        [SerializeField]
        private GameObject visual = null;
        [SerializeField]
        private SkillImpacter playerImpacter = null;
        [SerializeField]
        private SkillImpacter enemyImpacter = null;
        [SerializeField]
        private BodyImpacter body = null;
        [SerializeField]
        private ParticleSystem fxExplose = null;
        [SerializeField]
        private float throwBackSpeed = 30;

        private Transform trans;
        private Rigidbody2D rigid2D;
        private Transform camTrans;

        private void Awake()
        {
            trans = transform;
            rigid2D = GetComponent<Rigidbody2D>();
            // Handlers are subscribed in Awake rather than OnEnable, so they are added once per
            // instance and are not duplicated when the object is re-enabled.
            playerImpacter.onImpact += OnImpactPlayer;
            enemyImpacter.onImpact += OnImpactEnemy;
            body.onImpacted += OnBodyImpacted;
            camTrans = ComponentCacher.Instance.CamFollow.transform;
        }

        private void OnEnable()
        {
            visual.SetActive(true);
            body.SetActive(true);
            playerImpacter.SetActive(true);
            // Enemies can only be hit after the body has been struck and the object thrown back.
            enemyImpacter.SetActive(false);
            rigid2D.velocity = Vector2.zero;
        }

        private void Update()
        {
            if (IsOutofView())
            {
                // Drops any disable still scheduled by an earlier explosion, because the object is
                // being disabled right now.
                CancelInvoke(MethodName.disableObject);
                DisableObject();
            }
        }

        private void OnImpactPlayer()
        {
            MakeExploseEffect();
        }

        private void OnImpactEnemy()
        {
            MakeExploseEffect();
        }

        private void OnBodyImpacted()
        {
            body.SetActive(false);
            enemyImpacter.SetActive(true);
            // With the default throwBackSpeed of 30, the velocity becomes (30, 0).
            rigid2D.velocity = Vector2.right * throwBackSpeed;
        }

        private void MakeExploseEffect()
        {
            visual.SetActive(false);
            enemyImpacter.SetActive(false);
            playerImpacter.SetActive(false);
            rigid2D.velocity = Vector2.zero;
            ComponentCacher.Instance.CamFollow.ShakeOnHit();
            fxExplose.Play();
            // The delay leaves time for the explosion particles to play while the visual is
            // already hidden.
            Invoke(MethodName.disableObject, 2);
        }

        private void DisableObject()
        {
            gameObject.SetActive(false);
        }

        private bool IsOutofView()
        {
            // Only the horizontal distance counts; for example, x 25 against a camera at 14 gives
            // 11, which is over 10.
            return Mathf.Abs(trans.position.x - camTrans.position.x) > 10;
        }
    }
}
