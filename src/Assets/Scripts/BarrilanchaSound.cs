using UnityEngine;

/// <summary>
/// Los sonidos de Barrilancha; la voz de Godinez viene del bundle (BarrilanchaLoadSoundBundles).
/// </summary>
public class BarrilanchaSound : MonoBehaviour
{
    public AudioManager audioManager;
    public AudioClip introMainMusic;
    public AudioClip loopMainMusic;
    public AudioClip barrel;
    public AudioClip[] barrelCrash;
    public AudioClip porFinGameMaster;

    void Awake()
    {
        if (audioManager == null)
        {
            audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
        }
    }
}
