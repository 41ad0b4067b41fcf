/*
 * Reads the Wii remote matching this player each frame. It calls DoPump once per upward shake
 * while Minus/Left or Plus is held. OnCheckInputs makes a player holding neither button hold the
 * balloon, and OnGameOver stops all reading.
 */
using UnityEngine;

/// <summary>
/// Human-driven character, listens to Wii controls.
/// </summary>
[RequireComponent(typeof(InfladoPlayerActions))]
public class InfladoHumanInput : MonoBehaviour 
{
    /// <summary>
	/// Pump threshold.
	/// </summary>
	public float pumpThreshold = 1.5f;
	
	InfladoPlayerActions playerActions;
	int playerNumber;
	
	WiiRemote remote;
	
	bool gameOver = false;
	bool pumped = false;
	
	void Start () 
	{
		playerActions = (InfladoPlayerActions) gameObject.GetComponent(typeof(InfladoPlayerActions));
		playerNumber = playerActions.playerNumber;
	}
	
	void Update () 
	{
		if (gameOver) return;
		if (Time.timeScale == 0) return;
		
		// Remote index is zero-based, so player 1 reads controller 0.
		remote = WiiInput.GetControllerState((uint)(playerNumber - 1));
		////////////////////GAME LOGIC//////////////
		if (remote.GetButton(WiiButton.MinusOrLeft) || remote.GetButton(WiiButton.Plus))
		{
			// pumped latches a shake, e.g. with a 1.5 threshold a swing peaking at 2 pumps once;
			// acceleration must drop below 1.5 or the button be released before the next pump.
			if (remote.acceleration.y > pumpThreshold && !pumped)
			{
				playerActions.DoPump();
				pumped = true;
			}

			if (remote.acceleration.y < pumpThreshold)
				pumped = false;
		}
		else
		{
			pumped = false;
		}
	}
	
	void OnGameOver()
	{
		gameOver = true;
	}
	
	void OnCheckInputs()
	{
		if (!remote.GetButton(WiiButton.MinusOrLeft) && !remote.GetButton(WiiButton.Plus))
		{
			playerActions.DoHold();
		}
	}
}
