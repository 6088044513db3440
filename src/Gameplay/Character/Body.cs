/*
 * Body part of a character that holds pivot and center transforms and a box collider. It registers
 * the collider so hits can be traced back to the character, turns the collider off when health
 * runs out and turns it on again when enabled.
 */
using Gameplay.Combat;
using UnityEngine;

namespace Gameplay.Character
{
    public class Body : MonoBehaviour, IBodyComponent
    {
        protected ICharacter character;
        [SerializeField]
        private Transform bodyPivot;
        public Transform BodyPivot => bodyPivot;

        [SerializeField]
        private Transform bodyCenter;
        public Transform BodyCenter => bodyCenter;

        [SerializeField]
        private BoxCollider2D softBody;
        public BoxCollider2D SoftBody => softBody;

        public virtual void InitComponent(ICharacter character)
        {
            this.character = character;
            // Reads character.Stat, so the character must have assigned its stat before calling
            // this; Character does so in GetComponents.
            var stat = character.Stat;
            stat.OnRunOutOfHealth += OnRunOutOfHealth;
            // Maps softBody to the character so SkillImpacter can find its Stat from the collider
            // it touches.
            DefinedImpactableObject.DefineImpactableObject(softBody, character);
        }

        protected virtual void OnRunOutOfHealth()
        {
            this.EnableSoftBody(false);
        }

        public virtual void OnAwakeComponent()
        {
        }

        public virtual void OnEnableComponent()
        {
            this.EnableSoftBody(true);
        }

        public virtual void OnStartComponent()
        {
        }

        public virtual void OnGameStateChanged(GameState gameState)
        {
        }

        public virtual void EnableSoftBody(bool isEnable)
        {
            this.softBody.enabled = isEnable;
        }
    }
}
