/*
 * Represents the flare passed between players. Player holds whoever carries it, and changeBengala
 * is the method here that reassigns it. Update snaps the flare to the carrier's anchor, or parks
 * it below the stage when it is deactivated. It also runs feedback tied to the carrier: a looping
 * sparkle sound, a self-rescheduling AwardSound check that lights up the carrier's HUD glow, and a
 * danger coroutine that rumbles the carrier's remote every 0.4 s.
 */
using UnityEngine;
using System.Collections;

public class LaTraesVengala : MonoBehaviour {
	
	public AudioManager audioManager;

	public Transform vengalaTarget;
	public AudioClip sparkleLoop;
	public AudioClip looseSound;
	public AudioClip[] awardSounds;
	public Transform Player;
	public LaTraesGameState gameState;
	
	public bool Actived{
		get { return actived; }
		set { actived=value; }
	} 

	private float inten;
	private bool actived=true;
	private AudioSource sparkleSource;
	private CommonRemoteControl commonRemoteControl;
	private bool wiimoteSounds;
	private Transform lastPlayer;
	private float frecuency=0.06f;
	private bool canPlay =true;
	 /// <summary>
	 /// Cooldown flags for each player, indexed by playerNumber-1, so at most four players.
	 /// </summary>
	 private bool[] canPlay2=new bool[]{true,true,true,true};
	private bool inDanger;

	void Start(){ 
		commonRemoteControl = (CommonRemoteControl) FindObjectOfType(typeof(CommonRemoteControl));
		gameState = (LaTraesGameState) FindObjectOfType(typeof(LaTraesGameState));
	 }

	void Update () {
		if(!Player) return;

		if(actived){
			if(Player.name!="Nun"){
				// A player's anchor comes from the LaTraesPlayerShortCuts on its first child. The
				// Nun is looked up by name.
				transform.position= ((LaTraesPlayerShortCuts)Player.GetChild(0).GetComponent(typeof(LaTraesPlayerShortCuts))).vengala.position;
			}else{
				transform.position = ((LaTraesNun) GameObject.Find("Nun").GetComponent(typeof(LaTraesNun))).vengala.position;
			}
			// inten climbs by the frame time plus a random 0 to 0.1, and drops to 0.01 once it
			// passes 0.06.
			inten+=Time.deltaTime+Random.Range(0.0f,0.1f);
			if(inten>frecuency)
				inten=0.01f;
		}else{
			transform.position = new Vector3(0,-3,0);
		}
	}

	/// <summary>
	/// Starts the sparkle loop and the AwardSound cycle. Each call starts another self-rescheduling
	/// AwardSound chain.
	/// </summary>
	public void PlaySounds()
	{
		sparkleSource = audioManager.PlayAndLoopMusic(sparkleLoop, transform);
		sparkleSource.rolloffFactor = 0.4f;
		wiimoteSounds = true;
		AwardSound();
	}

		/// <summary>
		/// sparkleSource is dereferenced, so PlaySounds must have run first. Clearing wiimoteSounds
		/// stops awards, while AwardSound keeps rescheduling itself.
		/// </summary>
		public void StopSounds()
	{
		sparkleSource.Stop();
		Destroy(sparkleSource.gameObject);
		wiimoteSounds = false;
	}

	/// <summary>
	/// Loops while inDanger. StopDangerEffects ends it at the next 0.4 s check and gives a final 1
	/// s rumble.
	/// </summary>
	IEnumerator DangerEffects()
	{
		while(inDanger)
		{
			if(Player.name!="Nun"){
				LaTraesPlayerActions player = Player.GetComponent(typeof(LaTraesPlayerActions)) as LaTraesPlayerActions;
				commonRemoteControl.DoWiimoteRumble(player.playerNumber-1, 0.3f);
			}
			yield return new WaitForSeconds(0.4f);
		}
	}

	public void StartDangerEffects()
	{
		inDanger = true;
		StartCoroutine( DangerEffects(  ) );
	}

	public void StopDangerEffects()
	{
		inDanger = false;
		if(Player.name!="Nun"){
			LaTraesPlayerActions player = Player.GetComponent(typeof(LaTraesPlayerActions)) as LaTraesPlayerActions;
			commonRemoteControl.DoWiimoteRumble(player.playerNumber-1, 1f);
		}
	}

	/// <summary>
	/// Resetting canPlay lets each new carrier earn one award glow.
	/// </summary>
	public void changeBengala(Transform t,int pNumber) {
		Player = t;
		canPlay=true;
	}

	/// <summary>
	/// Runs every 0.5 s, or 1 s after an award. An award needs a carrier other than the Nun, sounds
	/// on, canPlay still set, that player's cooldown finished and no danger.
	/// </summary>
	void AwardSound()  
	{
		float invokeRate = 0.5f;
		if(Player && wiimoteSounds && Player.name!="Nun")
		{
			LaTraesPlayerActions player = Player.GetComponent(typeof(LaTraesPlayerActions)) as LaTraesPlayerActions;
			if(player &&  canPlay && canPlay2[player.playerNumber-1]  &&  !inDanger) 
			{
				StartCoroutine(PlayCoolDown(player.playerNumber-1));
				gameState.guiHUD.DoShowIndividualGlow(player.playerNumber-1,true,false);
				gameState.guiHUD.DoAnimateGlow(player.playerNumber-1);
				invokeRate = 1;
				canPlay = false;
			}
		}
		Invoke("AwardSound", invokeRate);
	}

	/// <summary>
	/// The cooldown lasts the first award clip's length plus 0.2 s, so awardSounds must not be
	/// empty.
	/// </summary>
	IEnumerator PlayCoolDown (int i)
	{
		canPlay2[i] = false;
		yield return new WaitForSeconds(awardSounds[0].length+0.2f);
		canPlay2[i] = true;
	}

}
