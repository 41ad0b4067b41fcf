/*
 * Keeps the voice clips together with the AudioManager used to play them.
 */
using UnityEngine;

// Rufino's voices, loaded from the bundle by CazaTesorosLoadSoundBundles.
public class CazaTesorosSound : MonoBehaviour {
	public AudioManager audioManager;
	public AudioClip rufino_Necesito;
	public AudioClip rufino_Rico;
	public AudioClip rufino_RicoElTesoro;
	public AudioClip[] rufino_Angry = new AudioClip[4];

	void Awake() {
		// Falls back to the scene's AudioManager when none is assigned.
		if (audioManager == null) {
			audioManager = (AudioManager)FindObjectOfType(typeof(AudioManager));
		}
	}
}
