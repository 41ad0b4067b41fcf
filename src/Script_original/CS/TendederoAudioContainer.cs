/*
 * Plays the Tendedero scene's music and effects through the scene's AudioManager. PlayMusic starts
 * the intro and schedules the loop to begin when the intro ends. PlayMusicEnd stops that loop and
 * plays the ending. The woosh and splash effects sound only while TendederoManager is Running.
 */
using UnityEngine;

public class TendederoAudioContainer : MonoBehaviour {
	
	private 					AudioManager 	audioManager;
	
	public 	AudioClip 			tendederoMusicIntro;
	public	AudioClip			tendederoMusicLoop;
	public	AudioClip			tendederoMusicEnd;
	public	AudioClip[]			handWoosh;
	public 	AudioClip			splash;
	public 	AudioClip[]			rewardShot;
	public 	AudioClip			reward;
	public 	AudioClip			donaFlorinda;
	public	AudioClip[]			metal;
	
	private AudioSource			musicLoop;
	
	private TendederoManager	manager;
	
	void Awake()
	{
		manager		= FindObjectOfType(typeof(TendederoManager)) as TendederoManager;
		audioManager= FindObjectOfType(typeof(AudioManager)) as AudioManager;
	}
	
	
	public void PlayMusic()
	{
		audioManager.Play(tendederoMusicIntro, Camera.main.transform, 0.8f, 1f, false,  false);
		
		// The delay equals the intro clip's length, so the loop starts right as the intro
		// finishes.
		Invoke("PlayMusicLoop", tendederoMusicIntro.length);
	} 
	
	void PlayMusicLoop()
	{
		// The returned source is kept so that PlayMusicEnd can stop it.
		musicLoop	= audioManager.PlayAndLoopMusic(tendederoMusicLoop, Camera.main.transform);
		// preserve balance
		musicLoop.volume = 0.8f * audioManager.masterMusicVolume;
	}
	
	public void PlayMusicEnd()
	{
		audioManager.Stop(musicLoop);
		
		audioManager.Play(tendederoMusicEnd,	Camera.main.transform, 0.8f, 1f, false, false);
	}
	
	public void PlayHandWooshSound(Transform emmiter)
	{
		// The handWoosh array needs at least one clip, since the index runs from 0 to Length-1.
		int			random	= Random.Range(0, handWoosh.Length);
		
		if(manager.state == TendederoManager.State.Running){
			audioManager.Play(handWoosh[random],	emmiter, 0.9f, 1f, false, false);
		}
	}	
	
	public void PlaySplashSound(Transform emmiter)
	{
		if(manager.state == TendederoManager.State.Running){
			audioManager.Play(splash,				emmiter, 1f, 1f, false, true); 
		}
	}	
	
	public void PlayMetalSound(Transform emmiter)
	{
	}	
	
	public void PlayDonaFlorindaSound(Transform emmiter)
	{
		// Unlike the woosh and splash effects, this plays whatever the manager's state is.
		audioManager.Play(donaFlorinda, emmiter);
	}	

  

}
