/*
 * Plays the whack-a-mole music and sound effects through the scene's AudioManager and throttles
 * award feedback. Several effects pick a random clip from an array and play only while the
 * WakamoleManager is in Running, so hits after play has ended stay silent. PlayMusic keeps the
 * returned source so that StopMusic can stop that same source later.
 */
using UnityEngine;

public class WakamoleAudioContainer : MonoBehaviour
{
	AudioManager audioManager;
	
	public AudioClip musicMole;
	public AudioClip moleLaugh;
	public AudioClip chokedMole;
	public AudioClip moleLaughSound;
	
	public AudioClip[] chokedSounds;
	public AudioClip[] boingSounds;
	public AudioClip[] award;
	public AudioClip awardGold;
	public AudioClip[] surprise;
	public AudioClip goldenMole;

	WakamoleManager manager;
	float timeDelay;
	float timeSleep;
	bool isSpeakerEnable = true;
	AudioSource musicSource;
	
	void Awake()
	{
		manager = FindObjectOfType(typeof(WakamoleManager)) as WakamoleManager;
		audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
	}
	
	public void PlayMusic()
	{
		// The returned source is kept for StopMusic; calling StopMusic before PlayMusic passes an
		// unset source.
		musicSource = audioManager.PlayAndLoopMusic(musicMole, Camera.main.transform);
	}

	// Añadido la cámara como emisor as me ha escondido la contra parte
	public void PlayMoleSound(Transform emmiter)
	{
		if(manager.state == WakamoleManager.State.Running)
		{
			// Pitch is picked between 0.8 and 1.1 so repeated hits do not sound the same.
			audioManager.Play(chokedMole, Camera.main.transform, 1f, Random.Range(0.8f, 1.1f), false, false);
		}
	}
	
	public void StopMusic()
	{
		audioManager.Stop(musicSource);
	}
	
	public void PlayMoleLaughSound(Transform emmiter)
	{
		audioManager.Play(moleLaughSound, emmiter, 6.0F, 1f, false, false);
	}
	
	public void PlayPlayerChokedSound(Transform emmiter)
	{
		// The random index is picked before the state check, so it is drawn even when nothing
		// plays.
		int rnd = Random.Range(0, chokedSounds.Length);
		if(manager.state == WakamoleManager.State.Running)
		{
			audioManager.Play(chokedSounds[rnd], emmiter);
		}
	}
	
	public void PlayPlayerBoingSound(Transform emmiter)
	{
		int rnd = Random.Range(0, boingSounds.Length);
		if(manager.state == WakamoleManager.State.Running)
		{
			audioManager.Play(boingSounds[rnd], emmiter);
		}
	}
	
	public void PlaySurpriseSound(Transform emmiter)
	{
		int rnd = Random.Range(0, surprise.Length);
		
		if(manager.state == WakamoleManager.State.Running)
			audioManager.Play(surprise[rnd], emmiter, 1, Random.Range(.8f, 1.1f), false, false);
	}
	
	public void PlayGoldenMoleSound(Transform emmiter)
	{
		audioManager.Play(goldenMole, emmiter);
	}
	
	
	public void PlayAwardSound(int playerNumber)
	{
		CommonRemoteControl commonControl = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		
		if(isSpeakerEnable)
		{
			// While the speaker is enabled the wait equals the gold award clip's length; it keeps
			// that value while disabled.
			timeDelay = awardGold.length;
		}
		// Throttles calls: with a 2 second clip, a call at time 10 glows and rumbles, and a call
		// at 11 is dropped until EnableSpeaker runs and two seconds have passed.
		if(Time.time - timeSleep > timeDelay)
		{
		    // Player numbers start at 1, so the HUD and rumble get a zero-based index.
		    manager.commonHUD.DoAnimateGlow(playerNumber - 1);
		    commonControl.DoWiimoteRumble(playerNumber - 1, 0.1f);
		    
			Invoke("EnableSpeaker", timeDelay);			
			isSpeakerEnable = false;
			timeSleep = Time.time;
		}
	}
	
	void EnableSpeaker()
	{
		isSpeakerEnable = true;
	}
}
