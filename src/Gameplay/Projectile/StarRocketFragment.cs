/*
 * Declares a Projectile subclass that adds no members of its own.
 */
namespace Gameplay.Projectile
{
    public class StarRocketFragment : Projectile
    {
    }
}
