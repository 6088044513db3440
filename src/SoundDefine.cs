/// <summary>
/// UI sound numbers for SoundManager.MakeSFXUISound: 0 error, 1 click, 2 success (buy, claim,
/// unlock), 3 upgrade.
/// </summary>
public static class SoundDefine
{
    public const int SFX_ERROR = (int)ESFXUI.DISABLE_SOUND;
    public const int SFX_BUYING = (int)ESFXUI.SUCCESS_TOGGLE_SOUND;
}
