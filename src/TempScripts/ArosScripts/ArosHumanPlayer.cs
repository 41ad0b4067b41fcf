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
		
		playerNumber = (uint)(thisPlayer.GetPlayerNumber()-1);
		
		madeThrow = true;
		throwTime = 0.0f;
		maxForceX = 340.0f;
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
