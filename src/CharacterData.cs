using System;
using UnityEngine;

/// <summary>
/// One hero's saved state (unlocked, skill levels from 1) together with the stats of its
/// CharacterInitialization.
/// </summary>
[Serializable]
public class CharacterData
{
    [SerializeField]
    private bool available;
    [SerializeField]
    private int[] levelSkill;

    /// <summary>
    /// Not saved; the data manager attaches the hero's data asset after loading.
    /// </summary>
    [NonSerialized]
    private CharacterInitialization characterInitialization;

    public CharacterData(bool available, int numberSkill)
    {
        this.available = available;
        levelSkill = new int[numberSkill];
        for (int i = 0; i < numberSkill; i++)
        {
            levelSkill[i] = 1;
        }
    }

    public bool Available
    {
        get
        {
            return available;
        }
        internal set
        {
            available = value;
        }
    }

    /// <summary>
    /// Level of each skill, by skill index; levels start at 1.
    /// </summary>
    public int[] LevelSkill
    {
        get
        {
            return levelSkill;
        }
    }

    public int Health
    {
        get
        {
            return characterInitialization.Health;
        }
    }

    public float ScoreBonus
    {
        get
        {
            return characterInitialization.ScoreBonus;
        }
    }

    public float GoldBonus
    {
        get
        {
            return characterInitialization.GoldBonus;
        }
    }

    internal CharacterInitialization CharacterInitialization
    {
        set
        {
            characterInitialization = value;
        }
    }
}
