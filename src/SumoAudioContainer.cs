/*
 * Holds the Sumo game's audio clips and plays them through the scene's AudioManager. Awake finds
 * the SumoManager and AudioManager once. Most play methods then check the manager's state and stay
 * silent in Finish, Ending or Pause, while the magician starting sound and the reward sound play
 * in any state. Array-based sounds pick a random clip, and the reward sound goes to a player's
 * remote instead of the scene.
 */
using UnityEngine;

public class SumoAudioContainer : MonoBehaviour {
	AudioManager audioManager;
	public AudioClip musicSumo;
	public AudioClip[] chokedSounds;
	public AudioClip[] boingSounds;
	public AudioClip platformSound;
	public AudioClip[] blocksSounds;
	public AudioClip magicianSound;
	public AudioClip magicianStartingSound;
	public AudioClip[] reward;
	public AudioClip greatFalling;

	SumoManager manager;
	AudioSource musicSource;

	void Awake() {
		manager = FindObjectOfType(typeof(SumoManager)) as SumoManager;
		audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;

	}

	public void PlayMusic() {
		// The returned source is kept so StopMusic can stop it, so StopMusic expects PlayMusic to
		// have run first.
		musicSource = audioManager.PlayAndLoopMusic(musicSumo, Camera.main.transform);
	}

	public void StopMusic() {
		audioManager.Stop(musicSource);
	}

	public void PlayPlayerBoingSound(Transform emmiter) {
		// Random.Range with ints excludes the upper bound, so i runs from 0 to Length-1, and each
		// clip array needs at least one entry.
		int i = Random.Range(0, boingSounds.Length);
		if(manager.state != SumoManager.State.Finish && manager.state != SumoManager.State.Ending &&
		   manager.state != SumoManager.State.Pause) {
			audioManager.Play(boingSounds[i], emmiter);
		}
	}

	public void PlayPlayerChokedSound(Transform emmiter) {
		int i = Random.Range(0, chokedSounds.Length);
		if(manager.state != SumoManager.State.Finish && manager.state != SumoManager.State.Ending &&
		   manager.state != SumoManager.State.Pause) {
			audioManager.Play(chokedSounds[i], emmiter);
		}
	}

	public void PlayPlateformSound(Transform emmiter) {
		if(manager.state != SumoManager.State.Finish && manager.state != SumoManager.State.Ending &&
		   manager.state != SumoManager.State.Pause) {
			audioManager.Play(platformSound, emmiter);
		}
	}

	public void PlayBlockSound(Transform emmiter) {
		int i = Random.Range(0, blocksSounds.Length);
		if(manager.state != SumoManager.State.Finish && manager.state != SumoManager.State.Ending &&
		   manager.state != SumoManager.State.Pause) {
			audioManager.Play(blocksSounds[i], emmiter);
		}
	}

	public void PlayMagicianSound(Transform emmiter) {
		if(manager.state != SumoManager.State.Finish && manager.state != SumoManager.State.Ending &&
		   manager.state != SumoManager.State.Pause) {
			audioManager.Play(magicianSound, emmiter);
		}
	}

	public void PlayMagicianStartingSound(Transform emmiter) {
		audioManager.Play(magicianStartingSound, emmiter);
	}

	public void PlayRewardSound(int playerNumber) {
		// Looked up on every call, unlike the references cached in Awake.
		CommonRemoteControl remote = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		int i = Random.Range(0, reward.Length);
		// playerNumber counts from 1 while the remote takes a 0-based index, so player 1 maps to
		// 0.
		remote.DoPlayRemoteAudio(playerNumber - 1, reward[i], 1);
	}

	public void PlayGreatFallingSound(Transform emmiter) {
		if(manager.state != SumoManager.State.Finish && manager.state != SumoManager.State.Ending &&
		   manager.state != SumoManager.State.Pause) {
			audioManager.Play(greatFalling, emmiter);
		}
	}
}
