/// <summary>
/// UI sounds by name; the value is the sound's number for SoundManager.MakeSFXUISound.
/// </summary>
public enum ESFXUI
{
    DISABLE_SOUND = 0,
    SUCCESS_TOGGLE_SOUND = 2,
    UPGRADE_SOUND = 3
}
