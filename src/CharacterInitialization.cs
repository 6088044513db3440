/*
 * Holds one character's settings as a Unity ScriptableObject asset, with serialized private fields
 * edited in the Inspector and read through properties. Name, free flag and unlock price have
 * setters so code can change them after loading, while health, score bonus and gold bonus can only
 * be read.
 */
using UnityEngine;

public class CharacterInitialization : ScriptableObject {

    [SerializeField]
    private string heroName = "Zed";

    public string HeroName {
        get {
            return heroName;
        }

        set {
            heroName = value;
        }
    }

    [SerializeField]
    private bool isFreeCharacter;

    public bool IsFreeCharacter {
        get {
            return isFreeCharacter;
        }

        set {
            isFreeCharacter = value;
        }
    }

    //角色体力
    [SerializeField]
    private int health;
    public int Health {
        get {
            return health;
        }
    }

    //分数加成 100% 代表没有加成
    [SerializeField]
    private float scoreBonus;
    /// <summary>
    /// Per the field comment, 100% means no bonus, so it scales the score as a multiplier.
    /// </summary>
    public float ScoreBonus {
        get {
            return scoreBonus;
        }
    }

    //金币加成 100% 代表没有加成
    [SerializeField]
    private float goldBonus;
    public float GoldBonus {
        get {
            return goldBonus;
        }
    }

    //解锁售价
    [SerializeField]
    private float unlockPrice;

    public float UnlockPrice {
        get {
            return unlockPrice;
        }

        set {
            unlockPrice = value;
        }
    }
}
