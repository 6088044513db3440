namespace Gameplay.Projectile
{
    /// <summary>
    /// Marks the objects a skill or attack launches.
    /// </summary>
    public interface IProjectile
    {
    }
}
