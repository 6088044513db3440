/// <summary>
/// Main quests, in the order of the quest list: each value is also the quest's index in
/// ManualMainQuest.listMainQuest and MainQuestData.listMainQuestStatus.
/// </summary>
public enum EMainQuest
{
    DISTANCEAGAME = 0,
    TOTALDISTANCE = 1,
    KILLAGAME = 2,
    TOTALKILL = 3,
    UNLOCKCHARACTER = 4,
    UNLOCKPET = 5,
    UPGRADEPETMAX = 6,
    KILLBOSS = 7
}
