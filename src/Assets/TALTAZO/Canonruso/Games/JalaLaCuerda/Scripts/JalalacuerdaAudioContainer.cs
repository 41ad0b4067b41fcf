/*
 * Plays this game's audio through the scene's AudioManager: PlayMusic starts an intro clip, then
 * two looping sources, music and rope sound, that StopMusic stops; surprise and game-over sounds
 * are picked at random.
 */
using UnityEngine;

public class JalalacuerdaAudioContainer : MonoBehaviour {
	
	private AudioManager audioManager;
	public AudioClip laCuerdaMusic;
	public AudioClip dianasMusicStart;
	public AudioClip ropeSound;
	public AudioClip[] surpriseSounds;
	public AudioClip[] gameOverSounds;
	public AudioClip rewardSound;
	
	private AudioSource musicSource;
	private AudioSource ropeSource;

	void  Awake (){
		audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
	}
	
	public void  PlayMusic (){
		musicSource = audioManager.Play(dianasMusicStart, Camera.main.transform, 8, 1);
		// Both loops are scheduled for the intro clip's length, so they start as it ends.
		Invoke("PlayMusicLoop", dianasMusicStart.length);
		Invoke("PlayRopeSound", dianasMusicStart.length);
	}
	
	void  PlayMusicLoop (){
		musicSource = audioManager.PlayAndLoopMusic(laCuerdaMusic, Camera.main.transform);
		// At master music volume 1 the music loop plays at 0.8 and the rope loop at 0.4.
		musicSource.volume = 0.8f * audioManager.masterMusicVolume;
	}
	
	void  PlayRopeSound (){
		ropeSource = audioManager.PlayAndLoopMusic(ropeSound, Camera.main.transform);
		ropeSource.volume = 0.4f * audioManager.masterMusicVolume;	
	}
	
	public void  StopMusic (){
		audioManager.Stop(ropeSource);
		audioManager.Stop(musicSource);
	}
	
	public void  PlaySurpriseSound (Transform emmiter){
		int selectedSound = Random.Range(0, surpriseSounds.Length);
		audioManager.Play(surpriseSounds[selectedSound], emmiter);
	}
	
	public float  PlayGameOverSound (Transform emmiter){
		int selectedSound = Random.Range(0, gameOverSounds.Length);
		audioManager.Play(gameOverSounds[selectedSound], emmiter);
		// Clip length plus 0.3 seconds, which the game adds to its end delay.
		return (gameOverSounds[selectedSound].length + 0.3f);	
	}
}
