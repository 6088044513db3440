using UnityEngine;

namespace Gameplay.Character
{
    /// <summary>
    /// The physical part of a character or trap: where it stands, its centre, and the soft body
    /// collider that hits land on.
    /// </summary>
    public interface IBodyComponent
    {
        Transform BodyPivot { get; }

        Transform BodyCenter { get; }

        BoxCollider2D SoftBody { get; }

        void InitComponent(ICharacter character);

        void OnAwakeComponent();

        void OnEnableComponent();

        void OnGameStateChanged(GameState gameState);
    }
}
