/*
 * The heal skill: when available, it marks itself not ready, shows the cooldown, restores one
 * health and plays its effect and sound.
 */
using UnityEngine;

namespace Gameplay
{
    public class CaptainRegen : CharacterSkill
    {
        [SerializeField]
        ParticleSystem fxHeal;

        protected override void OnTriggerSkill()
        {
            if (IsAvailable())
            {
                isReady = false;
                ShowCooldownUI();
                playerComponents.Stat.GetHealth(1);
                fxHeal.Play();
                PlayMainSound();
            }
        }
    }
}
