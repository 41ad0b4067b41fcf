/*
 * Holds the victim on the chair that projectiles aim at and reacts when one hits. Each round,
 * ActivatePlayer puts the target back in its saved pose, hands animation to the current victim's
 * PlayerAsset child and strips the chair physics added by the last hit. A projectile entering the
 * trigger while the round is in InitialPlayer gives its shooter one point and plays hit and lose
 * sounds. It also sets the victim's sad face and lets victim and chair fall under gravity. It then
 * sets FinishPlayer, which RalnevexGameState picks up to advance the round.
 */
using UnityEngine;
using System.Collections;

public class RalnevexHitTarget : MonoBehaviour {
	/// <summary>
	/// Pose captured in Awake and restored by ActivatePlayer every round. The chair's pose is kept
	/// local to this object.
	/// </summary>
	private Vector3 myPositionReset;
	private Vector3 chairPositionReset;
	private Quaternion myRotationReset;
	private Quaternion chairRotationReset;
	/// <summary>
	/// Blocks further scoring once the current victim is hit, until ActivatePlayer clears it.
	/// </summary>
	private bool isHit; 
	private Transform chair;
	private RalnevexPlayerAnimation currentPlayerAnimation;
    private RalnevexAudioContainer audioContainer;
    private RalnevexGameState ralnevexGS;
    public FaceChanger faceChanger;
    private selectedPlayer[] playersData;
    float increment = 0.0001f;

	void Awake()
	{
        audioContainer = FindObjectOfType(typeof(RalnevexAudioContainer)) as RalnevexAudioContainer;
        ralnevexGS = (RalnevexGameState)FindObjectOfType(typeof(RalnevexGameState));
		chair = transform.Find("Chair");
		myPositionReset = transform.position;
		chairPositionReset = chair.localPosition;
		myRotationReset = transform.rotation;
		chairRotationReset = chair.localRotation;
	}

	void Start()
	{
		// Sets up the first victim shortly after start. ActivatePlayer reads
		// RalnevexGameState.current, which that script assigns in its Awake.
		Invoke("ActivatePlayer", 0.01f);
	}

	void Update ()
    {
        // The sign flips every frame, so the target moves 0.0001 back and forth along z and
        // returns to the same z every second frame.
        increment *= -1f;
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + increment);
	}

    IEnumerator PlaySPKRewardSound()
    {
        yield return new WaitForSeconds(0.5f);
    }

	public void ActivatePlayer()
	{        
		isHit = false;
        int para;
        // Deactivates the previous victim's asset. For victim 3 that is PlayerAsset2, and victim 1
        // wraps to PlayerAsset4, matching the 4-to-1 cycle in RalnevexGameState.
        if (RalnevexGameState.current.currentPlayerVictim > 1)
        {
            para = RalnevexGameState.current.currentPlayerVictim - 1;
            ((RalnevexPlayerAnimation)transform.Find("PlayerAsset" + para).GetComponentInChildren(typeof(RalnevexPlayerAnimation))).DeactivatePlayers();
        }
        else
        {
            ((RalnevexPlayerAnimation)transform.Find("PlayerAsset4").GetComponentInChildren(typeof(RalnevexPlayerAnimation))).DeactivatePlayers();
        }
        
        Transform player = transform.Find("PlayerAsset" + RalnevexGameState.current.currentPlayerVictim);		
		currentPlayerAnimation = ((RalnevexPlayerAnimation) player.GetComponentInChildren(typeof(RalnevexPlayerAnimation)));
		currentPlayerAnimation.enabled = true;
        transform.position = myPositionReset;
        transform.rotation = myRotationReset;
		// A chair collider exists only after a hit has added one, so removal is skipped on the
		// first round.
		if(chair.gameObject.collider != null)
		{
			Destroy(chair.gameObject.collider);
			Destroy(chair.gameObject.rigidbody);			
		}
		chair.localPosition = chairPositionReset;
		chair.localRotation = chairRotationReset;
	}

	void OnTriggerEnter(Collider col)
	{

		RalnevexShootProjectile p = col.GetComponent(typeof(RalnevexShootProjectile)) as RalnevexShootProjectile;

		// Only projectiles count, only once per round and only while the round is in
		// InitialPlayer, so hits during the handover delays are ignored.
		if (p != null && !isHit && RalnevexGameState.current.ralnevexPlayerState == RalnevexPlayerState.InitialPlayer)
		{

            GameStateMaster gameMaster = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
            selectedPlayer[] selectedPlayers = gameMaster.getSelectedPlayers();
            byte currentPlayer = 0;
            // Takes the playerNumber of the first player marked as victim; if none is marked, it
            // stays 0 and selects the first entry for the face change.
            foreach (RalnevexPlayer player in ralnevexGS.ralnevexPlayer)
            {
                if (player.isVictim)
                {
                    currentPlayer = (byte)player.playerNumber;
                    break;
                }
            }

            p.PlayRegreatSound();
            // The point goes to the shooter stored on the projectile when it was spawned, not to
            // the victim.
            ralnevexGS.playersScore[p.player.playerNumber]++;

            audioContainer.PlayMetalSound(col.transform);
            ralnevexGS.audioManager.Play(ralnevexGS.snd_ralnevex_bell, transform);
            ralnevexGS.audioManager.PlayRandomBox(ralnevexGS.snd_globos_splash, transform);
            PlayLoseSound();
            //----------sonido de hundimiento
            StartCoroutine(PlayFallSound());
            //-------Expresión
            faceChanger.ChangeExpressionTo((ChavoCharacters)selectedPlayers[currentPlayer].characterNumber, Expressions.Trizteza);

			isHit = true;
			p.isCollisionTarget = true;
			currentPlayerAnimation.PlayAnimationsEffects(AnimationPlayer.Fall);	
			// The victim asset and the chair get colliders and gravity rigidbodies so they drop.
			// ActivatePlayer later removes the chair's pair and resets its pose.
			GameObject currentPlayer1 = transform.Find("PlayerAsset" + RalnevexGameState.current.currentPlayerVictim).gameObject;
			currentPlayer1.AddComponent("BoxCollider");
			currentPlayer1.AddComponent("Rigidbody");
			currentPlayer1.rigidbody.useGravity = true;			
			currentPlayer1.BroadcastMessage("DeactivateChildrenCollider");
			chair.gameObject.AddComponent("BoxCollider");
			chair.gameObject.AddComponent("Rigidbody");
			chair.gameObject.rigidbody.useGravity = true;
            // Hands control to RalnevexGameState, which ends the round or the game on its next
            // Update.
            RalnevexGameState.current.ralnevexPlayerState = RalnevexPlayerState.FinishPlayer;
		}
	}

    IEnumerator PlayFallSound()
    {
        yield return new WaitForSeconds(0.5f);
        ralnevexGS.audioManager.Play(ralnevexGS.snd_tumba_target_fall, transform);
      
    }

    /// <summary>
    /// Rumbles the victim's controller for 0.5 and plays a random clip from the lose set for the
    /// victim's character. A character other than the four checked gets no lose clip. The victim
    /// number is one-based, hence the subtraction.
    /// </summary>
    void PlayLoseSound()
    {
        ralnevexGS.remoteControl.DoWiimoteRumble(ralnevexGS.currentPlayerVictim-1, 0.5f);
        playersData = ralnevexGS.gameStateMaster.getSelectedPlayers();
        if (playersData[ralnevexGS.currentPlayerVictim - 1].characterNumber == Characters.Chavo)
        {
            ralnevexGS.audioManager.PlayRandomBox(ralnevexGS.chavoLose, transform);
        }
        if (playersData[ralnevexGS.currentPlayerVictim - 1].characterNumber == Characters.Quico)
        {
            ralnevexGS.audioManager.PlayRandomBox(ralnevexGS.quicoLose, transform);
        }
        if (playersData[ralnevexGS.currentPlayerVictim - 1].characterNumber == Characters.Nhonho)
        {
            ralnevexGS.audioManager.PlayRandomBox(ralnevexGS.nonoLose, transform);
        }
        if (playersData[ralnevexGS.currentPlayerVictim - 1].characterNumber == Characters.Popis)
        {
            ralnevexGS.audioManager.PlayRandomBox(ralnevexGS.popisLose, transform);
        }
    }
}
