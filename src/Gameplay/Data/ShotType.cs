namespace Gameplay.Data
{
    /// <summary>
    /// How a projectile flies. The values match Projectile's directionShot and targetShot, so a
    /// homing launch of the base class lands in the TargetDetected branch.
    /// </summary>
    public static class ShotType
    {
        /// <summary>
        /// Straight ahead until a target is found or the lifetime ends.
        /// </summary>
        public const int Free = 1;

        /// <summary>
        /// Homing on a target.
        /// </summary>
        public const int TargetDetected = 2;
    }
}
