/*
 * Plays the game's music through AudioManager and keeps one source in currentSource, with
 * rolloffFactor 0 so volume does not fall off with distance. PlayIntro schedules PlayMainLoop
 * after the intro clip's length. PlayEnding and StopSounds destroy the current source's object
 * before going on.
 */
using UnityEngine;

public class LaTraesSound : MonoBehaviour {

	public AudioManager audioManager;
	public AudioClip intro;
	public AudioClip mainLoop;
	public AudioClip dangerTime;

	private AudioSource currentSource;

	public void PlayIntro()
	{
		currentSource = audioManager.Play(intro, transform, 1, 1, false, false);
		currentSource.rolloffFactor = 0;
		float clipLength = intro.length;
		Invoke("PlayMainLoop" , clipLength);
	}

	public void PlayEnding()
	{
		if(currentSource) Destroy(currentSource.gameObject);
		currentSource = audioManager.Play(dangerTime, transform, 1, 1, false, false);
		currentSource.rolloffFactor = 0;
	}

	public void StopSounds()
	{
		if(!currentSource) return;
		currentSource.Stop();
		Destroy(currentSource.gameObject);
	}

	private void PlayMainLoop()
	{
		currentSource = audioManager.PlayAndLoopMusic(mainLoop, transform);
		currentSource.rolloffFactor = 0;
	}
}
