using System;
using System.IO;
using Common.Utilities;
using LitJson;
using UnityEngine;

/// <summary>
/// Keeps the sound, music, vibration and language settings (saved in one file under the persistent
/// data path), plays the UI sounds and the music, and gives the texts of the current language.
/// One instance lives for the whole run, made on first use.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    #region Fields

    public const string ENGLISH = "ENG";
    public const string VIETNAMESE = "VIE";

    private const string SETTING_FILE_PATH = "/gameSetting.json";
    private const string LOCALIZATION_DATA_PATH = "Localization/Localization Data";
    private const string SFX_UI_PATH = "Sounds/UI/SFX UI {0}";
    private const string MUSIC_PATH = "Sounds/Music/Background Music";

    public static bool musicOn = true;
    public static bool soundOn = true;
    public static bool vibrateOn = true;
    public static string currentLanguage = ENGLISH;

    public static event Action languageChanged;

    private GameSettingData gameSettingData;
    private LocalizationData localizationData;
    private AudioSource musicSource;
    private AudioSource sfxUISource;

    #endregion

    #region Unity Methods

    private void Awake()
    {
        LoadSetting();
        localizationData = Resources.Load<LocalizationData>(LOCALIZATION_DATA_PATH);

        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.clip = Resources.Load<AudioClip>(MUSIC_PATH);
        musicSource.loop = true;
        musicSource.mute = !musicOn;
        musicSource.Play();

        sfxUISource = gameObject.AddComponent<AudioSource>();
    }

    #endregion

    #region Sound

    /// <summary>
    /// Plays a UI sound by number (see SoundDefine) while sound is on.
    /// </summary>
    public void MakeSFXUISound(int id)
    {
        if (!soundOn)
        {
            return;
        }
        sfxUISource.clip = Resources.Load<AudioClip>(string.Format(SFX_UI_PATH, id));
        sfxUISource.Play();
    }

    public void MakeSFXUISound(ESFXUI id)
    {
        MakeSFXUISound((int)id);
    }

    /// <summary>
    /// Plays a gameplay sound while sound is on.
    /// </summary>
    public static void PlaySound(AudioSource audioSource)
    {
        if (soundOn && audioSource != null)
        {
            audioSource.Play();
        }
    }

    public static void StopSound(AudioSource audioSource)
    {
        if (audioSource != null)
        {
            audioSource.Stop();
        }
    }

    /// <summary>
    /// Vibrates while vibration is on, as a "Vibrate" log line.
    /// </summary>
    public static void Vibrate()
    {
        if (vibrateOn)
        {
            Debug.Log("Vibrate");
        }
    }

    #endregion

    #region Settings

    public void ToggleMuteMusic(bool on)
    {
        musicOn = on;
        musicSource.mute = !on;
        SaveSetting();
    }

    public void ToggleMuteSound(bool on)
    {
        soundOn = on;
        SaveSetting();
    }

    public void ToggleVibrate(bool on)
    {
        vibrateOn = on;
        SaveSetting();
    }

    /// <summary>
    /// Switches between English and Vietnamese, then tells the listeners to redraw their texts.
    /// </summary>
    public void ToggleLanguage(bool isEnglish)
    {
        currentLanguage = isEnglish ? ENGLISH : VIETNAMESE;
        SaveSetting();
        if (languageChanged != null)
        {
            languageChanged.Invoke();
        }
    }

    private void LoadSetting()
    {
        string filePath = Application.persistentDataPath + SETTING_FILE_PATH;
        gameSettingData = File.Exists(filePath) ? JsonMapper.ToObject<GameSettingData>(File.ReadAllText(filePath)) : new GameSettingData();

        musicOn = gameSettingData.musicOn;
        soundOn = gameSettingData.soundOn;
        vibrateOn = gameSettingData.vibrateOn;
        currentLanguage = gameSettingData.currentLanguage;
    }

    private void SaveSetting()
    {
        gameSettingData.musicOn = musicOn;
        gameSettingData.soundOn = soundOn;
        gameSettingData.vibrateOn = vibrateOn;
        gameSettingData.currentLanguage = currentLanguage;
        gameSettingData.engOn = currentLanguage == ENGLISH;

        File.WriteAllText(Application.persistentDataPath + SETTING_FILE_PATH, JsonMapper.ToJson(gameSettingData));
    }

    #endregion

    #region Localization

    /// <summary>
    /// The text of key in the current language; a key the data lacks is returned as it is.
    /// </summary>
    public string GetString(string key)
    {
        return localizationData.GetText(key, currentLanguage);
    }

    #endregion
}
