/*
 * Each frame during play, once the HUD is ready, reads four remotes. It sends each pointer
 * position to the matching player as a press, release, hold or plain move.
 */
using UnityEngine;

//This class reads the remote controls of the players and passes the pointer actions to each player

public class RalnevexSelection : MonoBehaviour
{
	public bool useMouse;
	public int mousePlayerIndex;
	public RalnevexPlayer[] ralnevexPlayer;
	private CommonRemoteControl remoteControl;
	private int layerMask;
	private HudManager hudManager;
	private WiiButton selectButton = WiiButton.B;
	private WiiButton selectButton2 = WiiButton.A;
	private bool allowSelection = true;
	
	void Start()
	{
		layerMask = 1 << LayerMask.NameToLayer("Ignore Raycast");
		// Every layer except Ignore Raycast: the shift sets one bit, and the complement clears it
		// while setting all the others.
		layerMask = ~layerMask;
		remoteControl = RalnevexGameState.current.remoteControl;
		hudManager = (HudManager) FindObjectOfType(typeof(HudManager));
	}
	
	/* Called once per frame */
	void Update()
	{
		if (RalnevexGameState.current.gameStateID == GameStateID.PlayingStateID && hudManager.readyDone)
		{
			/* After a pause, the selection waits until the game runs again */
			if (!allowSelection)
			{
				if (Time.timeScale != 0)
				{
					// The resume frame still returns, so input restarts on the frame after.
					allowSelection = true;
				}
				return;
			}
			if (Time.timeScale == 0)
			{
				allowSelection = false;
				return;
			}
			
			// Needs at least four players. Each gets exactly one call per frame, checked in order:
			// press, then release, then hold, else move.
			for (int i = 0; i < 4; i++)
			{
				Vector2 pointer = remoteControl.GetCurrentPosition(i);
				if (remoteControl.GetButtonDown(i, selectButton) || remoteControl.GetButtonDown(i, selectButton2))
				{
					ralnevexPlayer[i].OnWiimoteDownButton(pointer);
				}
				else if (remoteControl.GetButtonUp(i, selectButton) || remoteControl.GetButtonUp(i, selectButton2))
				{
					ralnevexPlayer[i].OnWiimoteUpButton(pointer);
				}
				else if (remoteControl.GetButton(i, selectButton) || remoteControl.GetButton(i, selectButton2))
				{
					ralnevexPlayer[i].OnWiimoteDragButton(pointer);
				}
				else
				{
					ralnevexPlayer[i].OnWiimoteDrag(pointer);
				}
			}
		}
	}
}
