/*
 * Holds CanonRuso's music, voice and effect clips next to the AudioManager that plays them.
 */
using UnityEngine;

// The sounds of CanonRuso.
public class CanonRusoSound : MonoBehaviour
{
	public AudioManager				audioManager;
	public AudioClip				mainMusic;
	public AudioClip				soundIntro;
	public AudioClip				voiceRamonOtro;
	public AudioClip				soundSparkles;
	public AudioClip				soundStar;
	
	void Awake ()
	{
		// Looks the AudioManager up when none was assigned.
		if (audioManager == null)
		{
			audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
		}
	}
}
