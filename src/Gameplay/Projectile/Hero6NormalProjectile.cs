/*
 * Declares a Projectile subclass that adds no members of its own.
 */
using UnityEngine;
using Gameplay.Combat;
using Gameplay.Data;
using DG.Tweening;

namespace Gameplay.Projectile
{
    public class Hero6NormalProjectile : Projectile
    {
    }
}
