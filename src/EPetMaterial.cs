/// <summary>
/// Pet materials; each value is the id of the pet bought with that material.
/// </summary>
public enum EPetMaterial
{
    HEADSTONE = 1,
    DOGBONE = 2,
    HOTDOG = 3,
    FIRETAIL = 4,
    ICESTONE = 5
}
