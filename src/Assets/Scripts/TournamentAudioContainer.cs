/*
 * Holds the tournament's audio clips and exposes one method per sound, so other scripts never
 * touch the clips directly. Each method passes its clip to the scene's AudioManager, anchored at
 * the main camera. Most sounds go through Play, while the tournament music and the fireworks go
 * through PlayAndLoopMusic. The crowd sound's source is the only one kept, so it can be stopped
 * later.
 */
using UnityEngine;

public class TournamentAudioContainer : MonoBehaviour {
	
	//Manager de audio
	private AudioManager audioManager;
	
	public AudioClip tournamentMusic;
	public AudioClip turnWheel;
	public AudioClip rouletteLoop;
	public AudioClip rouletteStop;
	public AudioClip miniGameStep;
	public AudioClip microStep;
	public AudioClip emptyStep;
	public AudioClip thiefStep;
	public AudioClip medalStep;
	public AudioClip stairStep;
	public AudioClip snakeStep;
	public AudioClip toyStep;
	public AudioClip toyGet;
	public AudioClip completeToy;
	public AudioClip completeRound;
	public AudioClip interfas_Start;
	public AudioClip playerFootsteps;
	public AudioClip stairs;
	public AudioClip crowdSound;
	public AudioClip fireworksSound;
	public AudioClip alltogetherSound;
	public AudioClip endingMusic;
	public AudioClip tableSound;
	
	
	public AudioClip[] ready;
	public AudioClip[] lose;
	public AudioClip[] win;
	
	private AudioSource crowdSource;
	
	/// <summary>
	/// The manager is found in Awake, so it is already set when other scripts call these methods
	/// from their own Start.
	/// </summary>
	void Awake () {
		audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
	}
	
	public void PlayMusic(){
		audioManager.PlayAndLoopMusic(tournamentMusic, Camera.main.transform);
	}
	
	/// <summary>
	/// Layers four sounds for the ending: the ending music, looping fireworks, the crowd and the
	/// kids.
	/// </summary>
	public void PlayEndingMusic(){
		audioManager.Play(endingMusic, Camera.main.transform);
		PlayFireworksSound();
		PlayCrowdSound();
		PlayKidsSound();
	}
	
	private void PlayFireworksSound(){
		audioManager.PlayAndLoopMusic(fireworksSound, Camera.main.transform);
	}
	
	private void PlayKidsSound(){
		audioManager.Play(alltogetherSound, Camera.main.transform);
	}
	
	/// <summary>
	/// The source is stored for StopCrowdSound. The volume and flag arguments differ from the
	/// defaults the other Play calls use.
	/// </summary>
	private void PlayCrowdSound(){
		crowdSource = audioManager.Play(crowdSound, Camera.main.transform,8,1,false,false);
	}
	/// <summary>
	/// crowdSource is assigned only by PlayCrowdSound, so PlayEndingMusic must run before this.
	/// </summary>
	public void StopCrowdSound(){
		crowdSource.Stop();
	}
	
	public void PlayTurnWheelSound(){
		audioManager.Play(turnWheel, Camera.main.transform);
	}
	
	public void PlayRouletteLoopSound(){
		audioManager.Play(rouletteLoop, Camera.main.transform);
	}
	
	public void PlayRouletteStopSound(){
		audioManager.Play(rouletteStop, Camera.main.transform);
	}
	
	public void PlayMiniGameStepSound(){
		audioManager.Play(miniGameStep, Camera.main.transform);
	}
	
	public void PlayMicroStepSound(){
		audioManager.Play(microStep, Camera.main.transform);
	}
	
	public void PlayEmptyStepSound(){
		audioManager.Play(emptyStep, Camera.main.transform);
	}
	
	public void PlayThiefStepSound(){
		audioManager.Play(thiefStep, Camera.main.transform);
	}
	
	public void PlayMedalStepSound(){
		audioManager.Play(medalStep, Camera.main.transform);
	}
	
	public void PlayStairStepSound(){
		audioManager.Play(stairStep, Camera.main.transform);
	}
	
	public void PlaySnakeStepSound(){
		audioManager.Play(snakeStep, Camera.main.transform);
	}
	
	public void PlayToyStepSound(){
		audioManager.Play(toyStep, Camera.main.transform);
	}
	
	public void PlayToyGetSound(){
		audioManager.Play(toyGet, Camera.main.transform);
	}
	
	public void PlayCompleteToySound(){
		audioManager.Play(completeToy, Camera.main.transform);
	}
	
	public void PlayCompleteRoundSound(){
		audioManager.Play(completeRound, Camera.main.transform);
	}
	
	public void PlayInterfasStartSound(){
		audioManager.Play(interfas_Start, Camera.main.transform);
	}
	
	public void PlayTableStartInstructionSound(){
		audioManager.Play(tableSound, Camera.main.transform);
	}
}
