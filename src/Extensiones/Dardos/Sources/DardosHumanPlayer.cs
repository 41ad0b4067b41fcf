/*
 * Turns one Wii remote into dart throws for its player. Pressing A or B holds the cursor and
 * resets the force. Holding the button tracks the most negative z acceleration. Releasing it casts
 * a ray through the cursor and passes the force to DardosPlayer.ThrowDart.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Dardos/DardosHumanPlayer")]
public class DardosHumanPlayer : MonoBehaviour {
	
	private WiiRemote playerRemote;

	private byte thisPlayerNumber;
	private Texture playerCursor;
	
	private float throwForce;
	private Vector2 lastPosition;
	
	private CommonRemoteControl cursors;
	
	private void Start () {
		// PlayerNumber is 1-based, so player 1 reads remote and cursor 0.
		thisPlayerNumber = (byte) (((DardosPlayer)GetComponent(typeof(DardosPlayer))).PlayerNumber-1);
		
		cursors = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		cursors.humanPlayer[thisPlayerNumber] = true;
		
	}
	
	private void Update () {
		if (Time.timeScale != 0.0f)
		{
			playerRemote = WiiInput.GetControllerState(thisPlayerNumber);
	
			if (playerRemote.GetButtonDown(WiiButton.A) || playerRemote.GetButtonDown(WiiButton.B))
			{
				cursors.DoHoldCursor(thisPlayerNumber,true);
				throwForce = 0.0f;
			}
			
			if (playerRemote.GetButton(WiiButton.A)|| playerRemote.GetButton(WiiButton.B))
			{
				Vector3 meth = playerRemote.acceleration;
				// throwForce keeps the lowest z seen and resets to 0 when z is non-negative
				// without a new low. Readings -0.5, -1.4, -0.9 leave -1.4, which is passed below
				// as 1.4.
				if (meth.z < throwForce)
					throwForce = meth.z;
				else
					if (meth.z>=0.0f)
						throwForce = 0.0f;
				
			}
		
			
			if (playerRemote.GetButtonUp(WiiButton.A) || playerRemote.GetButtonUp(WiiButton.B))
			{
				Vector2 mousePosition = cursors.GetCursorPosition(thisPlayerNumber);
				Camera cam = Camera.main;
				// Unity screen coordinates start at the bottom, so the cursor y is flipped before
				// building the ray.
				Vector3 screenPos = new Vector3(mousePosition.x,Screen.height - mousePosition.y, 0);
				Ray ray = cam.ScreenPointToRay(screenPos);
				RaycastHit hit = new RaycastHit();
				
				if (Physics.Raycast(ray, out hit, 1000.0f))
				{
					// Aims from 0.3 below the player toward the hit point; with no hit, the camera
					// ray's own direction is used.
					Vector3 direction = new Vector3(hit.point.x-transform.position.x,
					                                hit.point.y-(transform.position.y - 0.3f),
					                                hit.point.z-transform.position.z);
					direction.Normalize();
					ray.direction = direction;
					
				}
				DardosPlayer tempPlayer = (DardosPlayer)gameObject.GetComponent(typeof(DardosPlayer));
				tempPlayer.ThrowDart(ray, throwForce*-1);
				
				cursors.DoHoldCursor(thisPlayerNumber,false);
			}
		}
		else
		{
			// While time is paused, the cursor is released every frame and no input is read.
			cursors.DoHoldCursor(thisPlayerNumber,false);
		}
	}
}
