using UnityEngine;

/// <summary>
/// What the next run is built from: the hero, the pet (-1 for none) and the mode, set in the
/// menu; plus the amounts the menu's video rewards grant.
/// </summary>
public class GameplayConstructor : ScriptableObject
{
    [SerializeField]
    private int heroID;
    [SerializeField]
    private int petID = -1;
    [SerializeField]
    private GameMode gameMode;
    [SerializeField]
    private int videoGoldReward = 500;
    [SerializeField]
    private int videoStaminaReward = 3;

    public int HeroID
    {
        get
        {
            return heroID;
        }
        set
        {
            heroID = value;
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
        }
    }

    public GameMode GameMode
    {
        get
        {
            return gameMode;
        }
        set
        {
            gameMode = value;
        }
    }

    public int VideoGoldReward
    {
        get
        {
            return videoGoldReward;
        }
    }

    public int VideoStaminaReward
    {
        get
        {
            return videoStaminaReward;
        }
    }
}
