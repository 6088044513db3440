using Gameplay.Character;

namespace Gameplay.Combat
{
    /// <summary>
    /// Anything a hit can reach: DefinedImpactableObject maps a soft body collider to it, and
    /// impacters damage its Stat.
    /// </summary>
    public interface IImpactableObject
    {
        /// <summary>
        /// The character behind the object, or null when it is not a character (a trap).
        /// </summary>
        ICharacter CharacterComponents { get; }

        IBodyComponent Body { get; }

        IStatComponent Stat { get; }
    }
}
