/*
 * Holds a music clip and, on Awake, fills a missing AudioManager reference by searching the scene.
 */
using UnityEngine;

public class CreditosAudio : MonoBehaviour
{
	public AudioClip MainMusic;
	public AudioManager audioManager;
	
	void Awake()
	{
		//Find audioManager script
		if (audioManager == null) {
			audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;		
		}		
	}
}
