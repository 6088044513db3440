using System;
using UnityEngine;

/// <summary>
/// The hero and pet the player picked for play; PetID is -1 while no pet is picked. Every change
/// is saved at once.
/// </summary>
[Serializable]
public class SelectedPlayCharacter
{
    [SerializeField]
    private int heroID;
    [SerializeField]
    private int petID;

    [NonSerialized]
    private Action onChanged;

    public SelectedPlayCharacter(int heroID, int petID)
    {
        this.heroID = heroID;
        this.petID = petID;
    }

    /// <summary>
    /// Called after every change; the data manager sets it to its save.
    /// </summary>
    internal Action OnChanged
    {
        set
        {
            onChanged = value;
        }
    }

    public int HeroID
    {
        get
        {
            return heroID;
        }
        set
        {
            heroID = value;
            Changed();
        }
    }

    public int PetID
    {
        get
        {
            return petID;
        }
        set
        {
            petID = value;
            Changed();
        }
    }

    private void Changed()
    {
        if (onChanged != null)
        {
            onChanged();
        }
    }
}
