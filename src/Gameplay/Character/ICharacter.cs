using Gameplay.Combat;

namespace Gameplay.Character
{
    /// <summary>
    /// A character is an impactable object whose body and stat it drives itself.
    /// </summary>
    public interface ICharacter : IImpactableObject
    {
    }
}
