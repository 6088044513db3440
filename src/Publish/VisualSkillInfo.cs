/*
 * Groups the UI elements of one skill slot, serialized so they can be assigned in the inspector;
 * CanvasHero keeps one per slot in listSkillInfo.
 */
namespace Publish
{
    using System;
    using UnityEngine;

    [Serializable]
    public class VisualSkillInfo
    {
        /// <summary>
        /// Set at runtime by CanvasHero.ShowSkillInfo for the shown character, not in the
        /// inspector.
        /// </summary>
        [HideInInspector]
        public ManualSkillData manualSkillData;

        public UnityEngine.UI.Image iconSkill;

        public UnityEngine.UI.Text skillName;

        public UnityEngine.UI.Text levelSkill;

        public UnityEngine.UI.Text skillContent;

        public UnityEngine.UI.Text price;

        public UnityEngine.UI.Text duration;

        public UnityEngine.UI.Text cooldown;

        public GameObject maxIcon;

        public GameObject buttonUpgrade;

        public ParticleSystem upgradeFx;
    }
}
