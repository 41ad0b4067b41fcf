/*
 * Reads the Wii remote for one human player and turns a B-button swing into a ring throw. While B
 * is held, the peak acceleration is kept as the throw force. Releasing B throws through
 * ArosPlayer.MakeThrow, and input then stays locked until maxThrowTime has passed and B is up.
 * DoCoolDown blocks throws for cooldown seconds, and RumbleController vibrates this player's
 * remote.
 */
using UnityEngine;
using System.Collections;
[AddComponentMenu("Scripts/Aros/ArosHumanPlayer")]
public class ArosHumanPlayer : MonoBehaviour {
	private GameObject currentRing;
	
	private Vector3 currForce;
	
	private ArosPlayer thisPlayer;
	private WiiRemote thisMote;
	private uint playerNumber;
	
	private bool madeThrow = false;
	private float throwTime = 0.0f;
	
	public float maxForceX = 0.0f;
	public float maxThrowTime = 0.0f;
	
	private bool canThrow = false;
	private float cooldown = 0.0f;
	
	// Use this for initialization
	void Start () {
		thisPlayer = (ArosPlayer)GetComponent(typeof(ArosPlayer));
		
		// The controller index is zero-based, so player 1 reads controller 0.
		playerNumber = (uint)(thisPlayer.GetPlayerNumber()-1);
		
		// Starts locked as if a throw had just happened, so the first throw needs maxThrowTime to
		// pass and B to be released.
		madeThrow = true;
		throwTime = 0.0f;
		maxForceX = 340.0f;
		canThrow = true;
	}
	
	void Update () {
		if(Time.timeScale == 0)
			return;
		
		thisMote = WiiInput.GetControllerState(playerNumber);
		
		//Despues de un tiro se espera maxThrowTime y que se suelte B
		if(madeThrow) {
			throwTime += Time.deltaTime;
			if(throwTime >= maxThrowTime && !thisMote.GetButton(WiiButton.B)) {
				madeThrow = false;
				currForce = Vector3.zero;
			}
			return;
		}
		
		//Con B presionado se mide el movimiento del control, al soltarlo se lanza el aro
		if(thisMote.GetButton(WiiButton.B)) {
			// Keeps the peak of magnitude times 100, capped at maxForceX: a magnitude of 2.5 gives
			// 250, and a magnitude of 4 gives 400, capped to 340.
			currForce.x = Mathf.Max(currForce.x, Mathf.Min(thisMote.acceleration.magnitude * 100.0f, maxForceX));
		}
		else if(currForce.x > 0 && canThrow) {
			// Forward force is 250 plus the peak, so it ranges from 250 to 590 with the default
			// cap.
			currentRing = thisPlayer.MakeThrow(250.0f + currForce.x, 0.0f);
			madeThrow = true;
			throwTime = 0.0f;
		}
	}
	
	public void DoCoolDown() {
		StartCoroutine(ThrowCoolDown());
	}
	
	IEnumerator ThrowCoolDown() {
		canThrow = false;
		yield return new WaitForSeconds(cooldown);
		
		canThrow = true;
	}
	
	public void RumbleController(byte time)
	{
		CommonRemoteControl commonRemote = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		commonRemote.DoWiimoteRumble((int)playerNumber, 0.5f);
	}
}
