/// <summary>
/// Pets bought with a material; each value is the pet's id (pet 0 is bought with gold).
/// </summary>
public enum EPetName
{
    HEADSTONE = 1,
    DOG = 2,
    HOTDOG = 3,
    FIRETAIL = 4,
    ICESTONE = 5
}
