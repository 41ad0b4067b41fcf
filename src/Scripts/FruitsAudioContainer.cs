/*
 * Plays the fruit game's audio and drives the Wiimote rumble for it. Awake finds the manager, the
 * audio manager and the remote control in the scene. PlayMusic plays the intro clip and, after
 * that clip's length, starts the looping track that StopMusic stops. Fruit sounds and rumbles play
 * only while the manager is in the Running state. Each player slot has a flag that a golden-fruit
 * rumble clears for a cooldown.
 */
using UnityEngine;
using System.Collections;

public class FruitsAudioContainer : MonoBehaviour
{
	private AudioManager			audioManager;
	
	public AudioClip 				musicPaperPlaneInit;
	public AudioClip 				musicPaperPlaneLoop;
	public AudioClip[] 				fruitOnBasketSounds;
	public AudioClip[]				fruitFallingSounds;
	public AudioClip[]				fruitInFloorSounds;
	public AudioClip				goldenReward;
	public AudioClip[]				goldenSurprise;
		
	private AudioSource				musicLoop;
	private FruitsManager   		manager;
	private AudioSource				musicSource;
	private CommonRemoteControl		remote;
	
	/// <summary>
	/// One flag per zero-based player index; false blocks every rumble for that player during a
	/// golden cooldown.
	/// </summary>
	private bool[]					canPlayRemote = new bool[4] {true, true, true, true};
		
	private void Awake ()
	{
		manager = FindObjectOfType(typeof(FruitsManager)) as FruitsManager;
		audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
		remote = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
	}

	public void PlayMusic ()
	{
		audioManager.Play(musicPaperPlaneInit, Camera.main.transform);
		
		// Starts the loop after the intro's length; musicSource stays unset until then.
		Invoke("PlayRestOfMusic",musicPaperPlaneInit.length);
	}
	
	public void StopMusic ()
	{
		audioManager.Stop(musicSource);
	}
	
	private void PlayRestOfMusic ()
	{
		musicSource = audioManager.PlayAndLoopMusic(musicPaperPlaneLoop, Camera.main.transform);
	}
	
	public void PlayFruitOnBasket (Transform emmiter, int playerNumber, bool goldenFruit, bool human)
	{
		if (manager.state == FruitsManager.State.Running) {
			// Golden fruit rumbles only for humans, but it makes the HUD glow and plays a random
			// surprise clip at volume 0.7 for any player.
			if (goldenFruit) {
				if (human) {
					PlayGoldenRewardSound (playerNumber);
				}
					
				manager.guiManager.commonHUDPrefab.DoAnimateGlow(playerNumber - 1);				
				
				// The integer Random.Range excludes its upper bound, so the index always lies
				// inside the array.
				int goldenFrutiSound = Random.Range(0, goldenSurprise.Length);
				audioManager.Play(goldenSurprise[goldenFrutiSound], emmiter, 0.7f, 1f, false, false);
			} else if (human) {
				PlayRewardSound (playerNumber);
			}
		}		
	}
	
	public void PlayFruitFalling (Transform emmiter)
	{
		int fallingFruitSound = Random.Range(0, fruitFallingSounds.Length);
		
		if (manager.state == FruitsManager.State.Running) {
			audioManager.Play(fruitFallingSounds[fallingFruitSound], emmiter, 0.5f, 1f, false, false);
		}
	}
	
	public void PlayFruitInFloor (Transform emmiter)
	{
		int fallingInFloorSound = Random.Range(0, fruitInFloorSounds.Length);
		if (manager.state == FruitsManager.State.Running) {
			audioManager.Play(fruitInFloorSounds[fallingInFloorSound], emmiter);
		}
	}
	
	/// <summary>
	/// Gives a small rumble for an ordinary catch, unless a golden cooldown is running for that
	/// player.
	/// </summary>
	public void PlayRewardSound (int playerNumber)
	{
		if (manager.state == FruitsManager.State.Running && canPlayRemote[playerNumber - 1]) {
			remote.DoMinWiimoteRumble(playerNumber - 1);
		}
	}
	
	public void PlayGoldenRewardSound (int playerNumber)
	{
		if (manager.state == FruitsManager.State.Running && canPlayRemote[playerNumber - 1]) {
			remote.DoWiimoteRumble(playerNumber - 1, 0.5f);
			StartCoroutine(RemoteCoolDown(playerNumber - 1));
		}
	}
	
	/// <summary>
	/// Blocks rumbles for goldenReward's length plus 0.1 seconds; a 1.5 second clip gives 1.6
	/// seconds.
	/// </summary>
	private IEnumerator RemoteCoolDown (int player)
	{
		canPlayRemote[player] = false;
		yield return new WaitForSeconds(goldenReward.length + 0.1f);
		canPlayRemote[player] = true;
	}
}
