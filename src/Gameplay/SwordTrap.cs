/*
 * Runs a stationary trap that hides itself once it is behind the camera and, when broken, plays a
 * particle effect, hides its visual, switches off its hit collider and impacter, and grants
 * bonuses. OnEnable turns the visual, collider and impacter back on, so a deactivated instance
 * comes back whole.
 */
using Gameplay.Character;
using UnityEngine;

namespace Gameplay
{
    public class SwordTrap : Trap
    {
        private Transform trans;
        [SerializeField] private GameObject visual;
        [SerializeField] private ParticleSystem fxBroke;
        private BonusStuffGameplay bonusStuffGameplay;

        protected override void Awake()
        {
            base.Awake();
            trans = transform;
            bonusStuffGameplay = GetComponent<BonusStuffGameplay>();
        }

        private void OnEnable()
        {
            visual.SetActive(true);
            trapBody.EnableSoftBody(true);
            impacter.SetActive(true);
        }

        private void Update()
        {
            DeactiveOnPassScreen();
        }

        private void DeactiveOnPassScreen()
        {
            // Uses the same off-screen rule as the moving trap: an x below the camera's x minus
            // outScreenOffset deactivates it.
            if (trans.position.x < ComponentCacher.CameraTrans.position.x - ComponentCacher.outScreenOffset)
            {
                gameObject.SetActive(false);
            }
        }

        protected override void OnBroke()
        {
            base.OnBroke();
            fxBroke.Play();
            visual.SetActive(false);
            trapBody.EnableSoftBody(false);
            impacter.SetActive(false);
            bonusStuffGameplay.PlusAllBonus();
        }
    }
}
