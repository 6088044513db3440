using System;

namespace Gameplay.Character
{
    /// <summary>
    /// Health of a character or trap. The callbacks are properties, so owners add handlers with +=.
    /// </summary>
    public interface IStatComponent
    {
        bool CanBeHit { get; set; }

        Action OnRunOutOfHealth { get; set; }

        Action OnGetDamaged { get; set; }

        void GetDamaged(int damage);

        void GetHealth(int heal);

        /// <summary>
        /// Sets the maximum health.
        /// </summary>
        void SetHealth(int health);

        void InitComponent(ICharacter character);

        void OnAwakeComponent();

        void OnEnableComponent();

        void OnGameStateChanged(GameState gameState);
    }
}
