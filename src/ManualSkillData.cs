using System;
using UnityEngine;

/// <summary>
/// One hero skill as the hero screen shows it: its name key, its icon and its values at each
/// level. Entry i holds level i + 1.
/// </summary>
public class ManualSkillData : ScriptableObject
{
    /// <summary>
    /// Localisation key of the skill's name.
    /// </summary>
    [SerializeField]
    private string skillName;
    public Sprite spriteSkill;
    [SerializeField]
    private SkillLevelData[] skillDataLevel;

    public string SkillName
    {
        get
        {
            return skillName;
        }
    }

    public SkillLevelData[] SkillDataLevel
    {
        get
        {
            return skillDataLevel;
        }
    }
}

[Serializable]
public class SkillLevelData
{
    /// <summary>
    /// Gold for the upgrade from this level to the next; unused at the top level.
    /// </summary>
    [SerializeField]
    private int price;
    /// <summary>
    /// Seconds the skill lasts.
    /// </summary>
    [SerializeField]
    private float duration;
    /// <summary>
    /// Seconds before the skill can be used again.
    /// </summary>
    [SerializeField]
    private float cooldown;

    public int Price
    {
        get
        {
            return price;
        }
    }

    public float Duration
    {
        get
        {
            return duration;
        }
    }

    public float Cooldown
    {
        get
        {
            return cooldown;
        }
    }
}
