/*
 * Plays the Dianas music through the scene's AudioManager: currentMusic holds the source last
 * started, so LoopMusic and StopMusic stop whichever of the intro or the loop is playing.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Dianas/DianasMusicFX")]
public class DianasMusicFX : MonoBehaviour {

	public AudioClip introMusic;
	public AudioClip loopMusic;

	private AudioManager sndManager;
	private AudioSource currentMusic;

	void Start() {
		sndManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
	}

	// Starts the intro and returns how long it lasts.
	public float StartMusic() {
		currentMusic = sndManager.PlayMusic(introMusic, Camera.main.transform, 1.0f, 1.0f, false, false);
		return introMusic.length;
	}

	public void LoopMusic() {
		// The intro stops before the loop starts, so the two never overlap.
		sndManager.Stop(currentMusic);
		currentMusic = sndManager.PlayAndLoopMusic(loopMusic, Camera.main.transform);
	}

	public void StopMusic() {
		sndManager.Stop(currentMusic);
	}
}
