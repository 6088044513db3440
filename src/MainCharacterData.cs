using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The main character's stats for the next run. The menu resets them, adds the hero's and the
/// pet's bonuses and the skill levels' values, then applies the pet's skill factors.
/// </summary>
public class MainCharacterData : ScriptableObject
{
    [SerializeField]
    private int health;
    /// <summary>
    /// Gold multiplier: 1 is no bonus, each bonus adds its fraction (0.1 for +10%).
    /// </summary>
    [SerializeField]
    private float goldBonusFactor = 1f;
    /// <summary>
    /// Fraction taken off every skill cooldown.
    /// </summary>
    [SerializeField]
    private float reduceCoolDownFactor;
    /// <summary>
    /// Fraction added to every skill duration.
    /// </summary>
    [SerializeField]
    private float increaseDurationFactor;
    [SerializeField]
    private List<ScoreSourceBonus> listScoreSourceBonus = new List<ScoreSourceBonus>();
    [SerializeField]
    private MainCharacterSkill[] listSkill;

    public int Health
    {
        get
        {
            return health;
        }
        set
        {
            health = value;
        }
    }

    public float GoldBonusFactor
    {
        get
        {
            return goldBonusFactor;
        }
        set
        {
            goldBonusFactor = value;
        }
    }

    public float ReduceCoolDownFactor
    {
        get
        {
            return reduceCoolDownFactor;
        }
        set
        {
            reduceCoolDownFactor = value;
        }
    }

    public float IncreaseDurationFactor
    {
        get
        {
            return increaseDurationFactor;
        }
        set
        {
            increaseDurationFactor = value;
        }
    }

    /// <summary>
    /// Score multiplier: 1 plus every recorded score bonus.
    /// </summary>
    public float ScoreBonusFactor
    {
        get
        {
            return 1f + listScoreSourceBonus.Sum(scoreSourceBonus => scoreSourceBonus.bonus);
        }
    }

    /// <summary>
    /// The hero's skills, by skill index.
    /// </summary>
    public MainCharacterSkill[] ListSkill
    {
        get
        {
            return listSkill;
        }
    }

    /// <summary>
    /// Back to no bonus: no health, gold factor 1, no skill factors, no score sources, and
    /// skill durations and cooldowns at 0.
    /// </summary>
    public void ResetData()
    {
        health = 0;
        goldBonusFactor = 1f;
        reduceCoolDownFactor = 0f;
        increaseDurationFactor = 0f;
        listScoreSourceBonus.Clear();
        for (int i = 0; i < listSkill.Length; i++)
        {
            listSkill[i].Duration = 0f;
            listSkill[i].Cooldown = 0f;
        }
    }

    /// <summary>
    /// Records a score bonus (a fraction, 0.1 for +10%) under the label of where it comes from.
    /// </summary>
    public void AddScoreSourceBonus(string sourceLabel, float bonus)
    {
        ScoreSourceBonus scoreSourceBonus = new ScoreSourceBonus();
        scoreSourceBonus.sourceLabel = sourceLabel;
        scoreSourceBonus.bonus = bonus;
        listScoreSourceBonus.Add(scoreSourceBonus);
    }

    /// <summary>
    /// Applies the skill factors to the skills' values, once per run after they are set:
    /// cooldowns shrink by ReduceCoolDownFactor and durations grow by IncreaseDurationFactor.
    /// </summary>
    public void SetFinalSkillIndex()
    {
        for (int i = 0; i < listSkill.Length; i++)
        {
            listSkill[i].Cooldown *= 1f - reduceCoolDownFactor;
            listSkill[i].Duration *= 1f + increaseDurationFactor;
        }
    }
}

[Serializable]
public class MainCharacterSkill
{
    [SerializeField]
    private float duration;
    [SerializeField]
    private float cooldown;

    public float Duration
    {
        get
        {
            return duration;
        }
        set
        {
            duration = value;
        }
    }

    public float Cooldown
    {
        get
        {
            return cooldown;
        }
        set
        {
            cooldown = value;
        }
    }
}

[Serializable]
public class ScoreSourceBonus
{
    public string sourceLabel;
    public float bonus;
}
