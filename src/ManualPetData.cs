using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pet: its summon price (gold for pet 0, its material for the others), its name, and the
/// abilities it gives the main character. Level abilities grow with the pet's level; special
/// abilities are the same at every level.
/// </summary>
public class ManualPetData : ScriptableObject
{
    [SerializeField]
    private int summonPrice;
    [SerializeField]
    private string petName;
    [SerializeField]
    private int maxLevelPet;
    /// <summary>
    /// Entry i holds the abilities at level i + 1.
    /// </summary>
    [SerializeField]
    private PetLevelData[] petAbilityLevel;
    [SerializeField]
    private List<PetAbility> listSpecialAbility;

    public int SummonPrice
    {
        get
        {
            return summonPrice;
        }
    }

    public string PetName
    {
        get
        {
            return petName;
        }
    }

    public int MaxLevelPet
    {
        get
        {
            return maxLevelPet;
        }
    }

    public PetLevelData[] PetAbilityLevel
    {
        get
        {
            return petAbilityLevel;
        }
    }

    public List<PetAbility> ListSpecialAbility
    {
        get
        {
            return listSpecialAbility;
        }
    }
}

[Serializable]
public class PetLevelData
{
    [SerializeField]
    private List<PetAbility> listPetAbility;

    public List<PetAbility> ListPetAbility
    {
        get
        {
            return listPetAbility;
        }
    }
}

[Serializable]
public class PetAbility
{
    [SerializeField]
    private EPetAbility ePetAbility;
    /// <summary>
    /// A fraction for the factors and the score bonus (0.1 for +10%), a count for health.
    /// </summary>
    [SerializeField]
    private float bonusValue;

    public EPetAbility EPetAbility
    {
        get
        {
            return ePetAbility;
        }
    }

    public float BonusValue
    {
        get
        {
            return bonusValue;
        }
    }
}
