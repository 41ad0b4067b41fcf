/*
 * Scores a pig that lands in this pen: the pig's throw routine calls OnPigEnter, which adds a HUD
 * point, spawns a tinted effect that is destroyed two seconds later, lights and animates this
 * player's HUD glow, and rumbles that player's remote. Start must run before any pig enters, since
 * it looks up the HUD script and remote control.
 */
using UnityEngine;
using System.Collections;

public class PorquizaPigpenController : MonoBehaviour {
	
	/* sound */
	public AudioManager audioManager;
	public AudioClip scoreSound;
	
	/* common */
	public int playerNumber;
	
	/* game scripts */
	public Transform HUDController;
	
	/* effects */
	public GameObject effect;
	public Color effectColor;
	private Quaternion effectRotation;
	
	/* HUD/Controller Scripts */
	public PorquizaHUD HUDScript;
	private CommonRemoteControl commonRemoteControl;
	
	/// <summary>
	/// playerNumber is 1-based, so player 1 uses index 0 in the HUD and rumble calls.
	/// </summary>
	public PorquizaPigpenController() {
		playerNumber = 1;
		effectRotation = Quaternion.Euler(new Vector3(270,180,0));
	}
	
	public void OnPigEnter() {
		PlayScoreEffect();
		HUDScript.commonHUD.DoShowIndividualGlow(playerNumber-1, true, false);
		HUDScript.commonHUD.DoAnimateGlow(playerNumber-1);
		commonRemoteControl.DoWiimoteRumble(playerNumber-1, .2f);
	}
	
	void Start () {
		HUDScript = (PorquizaHUD) HUDController.GetComponent(typeof(PorquizaHUD));		
		commonRemoteControl = (CommonRemoteControl) GameObject.Find("/CommonRemoteControl").GetComponent(typeof(CommonRemoteControl));
	}
	void OnDrawGizmos() {
		Gizmos.DrawWireSphere(transform.position, 1.2f);
	}
	
	private void PlayScoreEffect() {
		// Converting through a string turns the int into a short; a number beyond the short range
		// throws instead of scoring.
		HUDScript.AddPoint(short.Parse(playerNumber.ToString()));
		
		GameObject effectInstance = Instantiate(effect) as GameObject;
		effectInstance.transform.parent = transform;
		effectInstance.transform.localPosition = new Vector3(0,0,0);
		effectInstance.transform.localRotation = effectRotation;
		// Only children 1 to 6 take the pen colour; child 0 keeps its own.
		effectInstance.transform.GetChild(1).renderer.material.color = effectColor;
		effectInstance.transform.GetChild(2).renderer.material.color = effectColor;
		effectInstance.transform.GetChild(3).renderer.material.color = effectColor;
		effectInstance.transform.GetChild(4).renderer.material.color = effectColor;
		effectInstance.transform.GetChild(5).renderer.material.color = effectColor;
		effectInstance.transform.GetChild(6).renderer.material.color = effectColor;
		StartCoroutine(KillEffect(effectInstance, 2));
	}
	
	private IEnumerator KillEffect(GameObject effectInstance, float liveTime) {
		yield return new WaitForSeconds(liveTime);
		Destroy(effectInstance);
	}
}
