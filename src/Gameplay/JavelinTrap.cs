/*
 * Runs a moving trap that slides left at moveSpeed, hides itself once it falls behind the camera,
 * and on breaking plays its break animation, switches off its hit collider and impacter, grants
 * bonuses and stops. Trap's Awake routes breaking to OnBroke, so this class adds only movement and
 * visuals. OnEnable turns back on everything that OnBroke switched off, so a deactivated instance
 * can be enabled again and work as before.
 */
using Gameplay.Character;
using UnityEngine;

namespace Gameplay
{
    public class JavelinTrap : Trap
    {
        private Transform trans;
        private Rigidbody2D rigid2D;
        private BonusStuffGameplay bonusStuffGameplay;
        public float moveSpeed;
        private Animator brokeAnim;

        private const string broke = "Broke";
        private const string idle = "Idle";

        protected override void Awake()
        {
            base.Awake();
            trans = transform;
            rigid2D = GetComponent<Rigidbody2D>();
            // GetComponentInChildren also checks this object itself before its children.
            brokeAnim = GetComponentInChildren<Animator>();
            bonusStuffGameplay = GetComponent<BonusStuffGameplay>();
        }

        private void OnEnable()
        {
            trapBody.EnableSoftBody(true);
            impacter.SetActive(true);
            // Velocity is set again on every enable because OnBroke sets it to zero.
            rigid2D.velocity = Vector2.left * moveSpeed;
            brokeAnim.Play(idle);
        }

        private void Update()
        {
            DeactiveOnPassScreen();
        }

        private void DeactiveOnPassScreen()
        {
            // Hidden once it falls outScreenOffset behind the camera's x; deactivation re-arms it
            // through OnEnable.
            if (trans.position.x < ComponentCacher.CameraTrans.position.x - ComponentCacher.outScreenOffset)
            {
                gameObject.SetActive(false);
            }
        }

        protected override void OnBroke()
        {
            base.OnBroke();
            brokeAnim.Play(broke);
            trapBody.EnableSoftBody(false);
            impacter.SetActive(false);
            bonusStuffGameplay.PlusAllBonus();
            rigid2D.velocity = Vector2.zero;
        }
    }
}
