/*
 * Applies a player's pumping and holding to its balloon and animation. DoPump grows the balloon
 * unless isActive or holding is set. DoHold latches holding once and rumbles the player's remote,
 * and FixedUpdate returns to Idle once pumpOffset seconds pass without a pump.
 */
using UnityEngine;

public class InfladoPlayerActions : MonoBehaviour 
{
	public InfladoBalloonController balloon;
	public int playerNumber;
	
	float pumpOffset = 0.2f;
	
	bool isActive = false;
	bool holding = false;
	
	Animation animationController;
	float lastPump;
	
	CommonRemoteControl commonRemoteControl;
	
	void Awake()
	{
		// The balloon gets the zero-based player index.
		balloon.playerNumber = playerNumber - 1;
	}
	
	void Start () 
	{
		animationController = (Animation) gameObject.GetComponentInChildren(typeof(Animation));
		commonRemoteControl = (CommonRemoteControl) GameObject.Find("/CommonRemoteControl").GetComponent(typeof(CommonRemoteControl));
	}
	
	void FixedUpdate()
	{
		if (Time.time - lastPump > pumpOffset)
		{
			animationController.CrossFade("Idle");
		}
	}
	
	public void DoPump()
	{
		if (isActive || holding) return;
		
		lastPump = Time.time;
		animationController.Play("Pump");
		balloon.DoGrow();
	}
	
	public void DoHold()
	{
		if (isActive) return;
		// holding is never cleared here, so once held a balloon accepts no more pumps.
		if (!holding)
		{
			holding = true;
			animationController.CrossFade("Idle", 0.1f);
			balloon.DoHold();
			commonRemoteControl.DoWiimoteRumble (playerNumber - 1, 1);
		}
	}
	
	void OnActionStart()
	{
		// Set while a HUD sequence plays and cleared by OnActionComplete or OnGameOver.
		isActive = true;
	}
	
	void OnActionComplete()
	{
		isActive = false;
	}
	
	void OnGameOver()
	{
		isActive = false;
	}
}
