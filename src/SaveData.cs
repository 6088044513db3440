/*
 * Plain data holders. The save record keeps gold, stamina, five material counts and three
 * fixed-size string arrays of 6, 6 and 8 slots. Small records hold pet, hero and main-quest
 * progress, and one class wraps a single string.
 */
using UnityEngine;

public class SaveData
{
    public int gold;
    public int stamina;
    public int headstoneMaterial;
    public int dogBoneMaterial;
    public int hotdogMaterial;
    public int fireTailMaterial;
    public int iceStoneMaterial;

    public string[] arrJsonPetData = new string[6];
    public string[] arrJsonHeroData = new string[6];
    public string[] arrJsonQuestData = new string[8];
}

public class JsonPetData
{
    public int level;
    public bool unlocked;
}

public class JsonHeroData
{
    public bool unlocked;
    public int[] levelSkill;
}

public class SentJsonData
{
    public string data;
}
public class JsonMainQuestData
{
    public EMainQuest eMainQuest;
    public int currentTargetIndex;
    public int currentProgresss;
}
