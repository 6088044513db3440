using UnityEngine;

/// <summary>
/// Plays the menu's player sounds by number (2: the hero sets off), while sound is on.
/// </summary>
public class SFXSoundPlayer : MonoBehaviour
{
    private const string SFX_PLAYER_PATH = "Sounds/Player/SFX Player {0}";

    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = gameObject.AddComponent<AudioSource>();
    }

    public void MakeSFXPlayerSound(int id)
    {
        audioSource.clip = Resources.Load<AudioClip>(string.Format(SFX_PLAYER_PATH, id));
        SoundManager.PlaySound(audioSource);
    }
}
