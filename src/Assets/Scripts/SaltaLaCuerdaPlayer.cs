/*
 * Controls one jumper slot. A per-frame state machine runs the jump clips that DoJump starts and,
 * in the grounded states, checks for contact with the rope trigger. A fall records the current
 * manager.numberOfPlayers as playerScore and lowers that count half a second later. It also sets
 * the character's face and sounds and backs the slot away from the rope. Nothing advances while
 * the manager is paused.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/SaltaLaCuerda/SaltaLaCuerdaPlayer")]
public class SaltaLaCuerdaPlayer : MonoBehaviour {
	
	public enum State {
		Idle = 100,
		JumpBeginning = 101,
		Jumping = 102,
		JumpEnding = 103,
		Falling = 104,
		IdleLose = 105
	}
	
	public enum Characters {
		Chavo = 0,
		Quico = 1,
		Nhonho = 2,
		Popis = 3
	}
	
	/// <summary>
	/// The manager sorts slots by this, and the rumble call passes playerNumber-1.
	/// </summary>
	public int playerNumber;
	/// <summary>
	/// Set when the player falls; the manager ranks lower scores higher.
	/// </summary>
	public int playerScore;
	public Characters character;
	public TarController target;
	
	private SaltaLaCuerdaAudioContainer audioContainer;        
	
	// State
	[HideInInspector]
	public bool isTouchingRope;
	[HideInInspector]
	public SaltaLaCuerdaManager manager;
	[HideInInspector]
	public State state;
	
	// Components
	private Animation myAnimation;
	private FaceChanger faceChanger;
	[HideInInspector]
	public bool winner;
	
	// Use this for initialization
	void Start () {
		state = State.Idle;
		faceChanger = FindObjectOfType( typeof( FaceChanger ) ) as FaceChanger;
		manager = FindObjectOfType( typeof( SaltaLaCuerdaManager ) ) as SaltaLaCuerdaManager;
		audioContainer = FindObjectOfType( typeof( SaltaLaCuerdaAudioContainer ) ) as SaltaLaCuerdaAudioContainer;
	}
	
	// Update is called once per frame
	void Update () {
		if(manager.state == SaltaLaCuerdaManager.State.Introduction) {
			// The manager clones and parents the model in its Start, so the child Animation is
			// looked up again each frame during Introduction.
			myAnimation = GetComponentInChildren(typeof(Animation)) as Animation;
		}
		if (manager.state != SaltaLaCuerdaManager.State.Pause) {
			switch (state) {
			case State.Idle:
				if (!myAnimation.isPlaying){
					myAnimation.CrossFade("Idle");
				}
				DoFalling();
				break;
				
			case State.JumpBeginning:
				if (!myAnimation.IsPlaying("JumpBeginning")) {
					myAnimation.Play("Jumping");
					// Slows the airborne clip, which lengthens the time spent in Jumping.
					myAnimation["Jumping"].speed = 0.6f;
					state = State.Jumping;
				}
				DoFalling();
				break;
			
			case State.Jumping:
				// Jumping does not call DoFalling, so a player in the air cannot fall.
				if (!myAnimation.IsPlaying("Jumping")) {
					myAnimation.Play("JumpEnding");
					state = State.JumpEnding;
				}
				break;
			
			case State.JumpEnding:
				if (!myAnimation.IsPlaying("JumpEnding")) {
					state = State.Idle;
				}
				DoFalling();
				break;
				
			case State.Falling:
				// After the Falling crossfade ends, IdleLose loops. Neither state calls DoFalling,
				// so each player falls only once.
				if (!myAnimation.isPlaying) {
					myAnimation.CrossFade("IdleLose");
					myAnimation.wrapMode = WrapMode.Loop;
					state = State.IdleLose;
				}
				break;
			}
		}
	}
	
	public void DoJump() {
		// Only Falling blocks a new jump.
		if (state != State.Falling) {
			myAnimation.Play("JumpBeginning");
			state = State.JumpBeginning;
		}
	}
	
	private void DoFalling() {
		if (manager.falling && isTouchingRope) {
			state = State.Falling;
			// With four players, the first faller scores 4, and a player who never falls keeps its
			// starting score.
			playerScore = manager.numberOfPlayers;
			// Because of the delay, players who fall within the same half second get the same
			// score and tie in the ranking.
			Invoke("ReduceNumberOfPlayers", 0.5f);
			myAnimation.CrossFade("Falling");
			target.Player = null;
			if(GetComponent(typeof(SaltaLaCuerdaHumanPlayer)) && !winner) {
				CommonRemoteControl control = FindObjectOfType( typeof( CommonRemoteControl ) ) as CommonRemoteControl;
				control.DoWiimoteRumble(playerNumber-1, 0.5f);
			}
			if(winner) {
				SetVeryHappyFace();
				if(GetComponent(typeof(SaltaLaCuerdaHumanPlayer))) {
					audioContainer.PlayAwardSound(playerNumber);
				}
			} else {
				SetSadFace();
				audioContainer.PlayLoseSound(playerNumber);
				audioContainer.PlayFallingSound(transform);
			}
			StartCoroutine(EscapeFromTheRopeCoroutine());
		}
	}
	
	private void ReduceNumberOfPlayers () {
		manager.numberOfPlayers--;
	}
	
	private void SetSadFace() {
		switch(character) {
		case Characters.Chavo:
			faceChanger.ChangeExpressionTo(ChavoCharacters.Chavo, Expressions.Trizteza);
			break;
		case Characters.Quico:
			faceChanger.ChangeExpressionTo(ChavoCharacters.Quico, Expressions.Trizteza);
			break;
		case Characters.Nhonho:
			faceChanger.ChangeExpressionTo(ChavoCharacters.Nono, Expressions.Trizteza);
			break;
		case Characters.Popis:
			faceChanger.ChangeExpressionTo(ChavoCharacters.Popis, Expressions.Trizteza);
			break;
		}
	}
	
	private void SetVeryHappyFace() {
		switch(character) {
		case Characters.Chavo:
			faceChanger.ChangeExpressionTo(ChavoCharacters.Chavo, Expressions.Festejo);
			break;
		case Characters.Quico:
			faceChanger.ChangeExpressionTo(ChavoCharacters.Quico, Expressions.Festejo);
			break;
		case Characters.Nhonho:
			faceChanger.ChangeExpressionTo(ChavoCharacters.Nono, Expressions.Festejo);
			break;
		case Characters.Popis:
			faceChanger.ChangeExpressionTo(ChavoCharacters.Popis, Expressions.Festejo);
			break;
		}
	}
	
	private IEnumerator EscapeFromTheRopeCoroutine () {
		(FindObjectOfType( typeof( SaltaLaCuerdaCameraController ) ) as SaltaLaCuerdaCameraController).Shake();
		Vector3 fakeTransform = transform.position;
		// Moves back along z at one unit per second until z is -2.2 or less, then snaps z to -2.2
		// while keeping the starting x and y.
		while (transform.position.z > -2.2f) {
			transform.Translate(Vector3.forward*Time.deltaTime*-1);
			yield return new WaitForSeconds(0.01f);
		}
		fakeTransform.z = -2.2f;
		transform.position = fakeTransform;
	}
	
	private void OnTriggerEnter (Collider colliderInfo) {
		// Only colliders tagged Target count as rope contact.
		if(colliderInfo.CompareTag("Target")) {
			isTouchingRope = true;
		}
	}

	private void OnTriggerExit (Collider colliderInfo) {
		if(colliderInfo.CompareTag("Target")) {
			isTouchingRope = false;
		}
	}
}
