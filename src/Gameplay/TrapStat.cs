/*
 * Provides the stat for traps, where any hit breaks the trap: GetDamaged ignores the amount and
 * fires onBroke, which Trap subscribes to. The health methods and lifecycle hooks are empty, and
 * CanBeHit is only stored.
 */
using System;
using Gameplay.Character;
using UnityEngine;

namespace Gameplay
{
    public class TrapStat : MonoBehaviour, IStatComponent
    {
        public bool CanBeHit { get; set; }

        /// <summary>
        /// Starts as an empty delegate, so Invoke works even with no subscribers.
        /// </summary>
        public System.Action onBroke = () => { };

        public void GetDamaged(int damage)
        {
            onBroke.Invoke();
        }

        public void SetHealth(int health)
        {
        }

        public void GetHealth(int heal)
        {
        }

        public Action OnRunOutOfHealth { get; set; }
        public Action OnGetDamaged { get; set; }

        public void InitComponent(ICharacter character)
        {
        }

        public void OnAwakeComponent()
        {
        }

        public void OnEnableComponent()
        {
        }

        public void OnStartComponent()
        {
        }

        public void OnGameStateChanged(GameState gameState)
        {
        }
    }
}
