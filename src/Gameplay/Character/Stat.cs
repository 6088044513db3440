/*
 * Health component that keeps a base health and a current health. Current health is refilled to
 * base each time the owner enables the component, and each hit fires either a damaged or a
 * depleted callback. SetHealth changes only the base, so the new value takes effect on the next
 * enable.
 */
using System;
using UnityEngine;

namespace Gameplay.Character
{
    public class Stat : MonoBehaviour, IStatComponent
    {
        protected ICharacter character;

        [SerializeField]
        protected int originHealth = 1;

        [SerializeField]
        protected int currentHealth;

        /// <summary>
        /// Starts as an empty delegate so it can be invoked without a null check; subscribers add
        /// to it with +=.
        /// </summary>
        protected Action onRunOutOfHealth = () => { };
        public Action OnRunOutOfHealth
        {
            get => onRunOutOfHealth;
            set => onRunOutOfHealth = value;
        }

        protected Action onGetDamaged = () => { };
        public Action OnGetDamaged
        {
            get => onGetDamaged;
            set => onGetDamaged = value;
        }

        [SerializeField]
        protected bool canBeHit = true;

        public virtual int CurrentHealth
        {
            get => currentHealth;
            set => currentHealth = value;
        }


        public virtual bool CanBeHit
        {
            get => canBeHit;
            set => canBeHit = value;
        }

        public virtual void SetHealth(int health)
        {
            originHealth = health;
        }

        public virtual void InitComponent(ICharacter character)
        {
            this.character = character;
        }

        public virtual void OnAwakeComponent()
        {
        }

        public virtual void OnEnableComponent()
        {
            currentHealth = originHealth;
        }

        public virtual void OnStartComponent()
        {
        }

        public virtual void GetDamaged(int damage)
        {
            // Already at zero, so further hits are ignored and no callback fires again.
            if (currentHealth <= 0)
            {
                return;
            }

            // For example, 3 health and 5 damage gives -2, which is clamped to 0 and fires only
            // onRunOutOfHealth; 1 damage instead leaves 2 and fires onGetDamaged.
            currentHealth -= damage;
            if (currentHealth <= 0)
            {
                currentHealth = 0;
                onRunOutOfHealth();
                return;
            }
            onGetDamaged();
        }

        public virtual void GetHealth(int heal)
        {
            // Capped at originHealth: 2 current, 5 heal and 3 base gives 3. No callback fires,
            // even when healing from zero.
            CurrentHealth = Mathf.Min(currentHealth + heal, originHealth);
        }

        public virtual void OnGameStateChanged(GameState gameState)
        {
        }

    }
}
