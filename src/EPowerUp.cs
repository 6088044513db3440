/// <summary>
/// Power-ups bought in the menu and used during a run. The numbers are stored in data assets and
/// in the save file, so members keep their values.
/// </summary>
public enum EPowerUp
{
    SHIELD = 0,
    MAGNET = 1,
    DOUBLEGOLD = 2
}
