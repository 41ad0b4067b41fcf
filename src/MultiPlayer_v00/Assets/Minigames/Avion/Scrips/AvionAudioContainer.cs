/*
 * Central sound player for the plane minigame: players, sensors and the game state call its Play
 * methods, which route clips through the scene's AudioManager. Effect sounds play only while
 * AvionGameState reports Playing. The music starts with an intro clip and hands over to a looping
 * clip once the intro's length has elapsed.
 */
using UnityEngine;

public class AvionAudioContainer : MonoBehaviour {

	AudioManager audioManager;

	public AudioClip musicPaperPlaneInit;
	public AudioClip musicPaperPlaneLoop;
	public AudioClip[] avionWhoosh;
	public AudioClip avionCollision;
	public AudioClip avionCrow;
	public AudioClip[] rewardShort;
	public AudioClip[] generalLose;
	public AudioClip greatFalling;

	AvionGameState manager;

	float timeDelay;
	float timeSleep;

	void Awake() {
		manager = FindObjectOfType(typeof(AvionGameState)) as AvionGameState;
		audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;

		// The crow clip's length is the minimum gap between crow sounds, so a new crow never
		// starts over one still playing.
		timeDelay = avionCrow.length;
	}

	public void PlayMusic() {
		audioManager.Play(musicPaperPlaneInit, Camera.main.transform);
		Invoke("PlayRestOfMusic",musicPaperPlaneInit.length);
	}

	void PlayRestOfMusic() {
		audioManager.PlayAndLoopMusic(musicPaperPlaneLoop, Camera.main.transform);
	}
	
	public void PlayWooshSound( Transform emmiter ) {

		var rnd = Random.Range(0, avionWhoosh.Length);
		if(manager.gameState == AvionState.Playing) {
			audioManager.Play(avionWhoosh[rnd], emmiter, 0.3f , 1, false, false);
		}


	}

	public float PlayCollisionSound( Transform emmiter ) {

		if(manager.gameState == AvionState.Playing) {
			audioManager.Play(avionCollision, emmiter);
		}

		// The clip length is returned even when nothing plays, so AvionPlayer can schedule the
		// falling sound after it.
		return avionCollision.length;
	}

	public void PlayCrowSound( Transform emmiter ) {

		if(manager.gameState == AvionState.Playing && Time.time - timeSleep > timeDelay) {
		AudioSource avionCrowSource = audioManager.Play(avionCrow, Camera.main.transform, 0.1f, 1, false, false);
		avionCrowSource.volume = (1 * audioManager.masterFXVolume);
			timeSleep = Time.time;
		}
	}

	public void PlayFallingSound ( Transform emmiter ) {
		if(manager.gameState == AvionState.Playing) {
			audioManager.Play(greatFalling, emmiter);
		}
	}





}
