/*
 * Moves a TendederoPlayer from a Wii controller, chosen by the 1-based playerNumber, and throws
 * eggs when the controller is swung. Movement comes from the nunchuk stick when one is attached
 * and from the left and right pad buttons otherwise.
 */
using UnityEngine;

[RequireComponent(typeof(TendederoPlayer))]
public class TendederoHumanPlayer : MonoBehaviour 
{
	TendederoManager manager;
	TendederoPlayer player;
	UnityEngine.WiiRemote remote;
	int playerNumber;
	float minNunchukVelocity;
	float speed;
	Vector3 currForce;
	bool madeThrow;
	float rightEdge;
	float leftEdge;
	
	void Start () 
	{
		player = GetComponent(typeof(TendederoPlayer)) as TendederoPlayer;

		playerNumber = player.playerNumber;
		manager = player.manager;
		leftEdge = player.leftEdge;
		rightEdge = player.rightEdge;
		remote = WiiInput.GetControllerState(playerNumber - 1);
		minNunchukVelocity = 1.5f;
		speed = 2f;
	}

	void Update ()
	{
		if(manager.state != TendederoManager.State.Running)
			return;

		// walk with the nunchuk's stick or the pad, never past the edges
		int direction;
		if(remote.deviceType == WiiDevType.Nunchuk)
			direction = remote.nunchuk.stick.x > 0.5f ? 1 : (remote.nunchuk.stick.x < -0.5f ? -1 : 0);
		else
			direction = remote.GetButton(WiiButton.Right) ? 1 : (remote.GetButton(WiiButton.Left) ? -1 : 0);
		// Movement toward an edge the player has reached or passed is cancelled, while movement
		// away from it is still allowed.
		if((direction < 0 && transform.position.x <= leftEdge) || (direction > 0 && transform.position.x >= rightEdge))
			direction = 0;
		player.MoveTo(direction, speed);

		// one egg a swing, thrown as hard as the swing
		currForce = remote.acceleration;
		// A throw fires only on the first frame above 1.5, and another swing counts only after the
		// magnitude drops back to 1.5 or below. Force bands: below 2 is Low, below 2.6 is Normal,
		// so 2.3 gives Normal and 3 gives High.
		if(currForce.magnitude > minNunchukVelocity)
		{
			if(!madeThrow)
			{
				madeThrow = true;
				if(currForce.magnitude < 2f)
					player.ThrowEgg(TendederoPlayer.ThrowForce.Low);
				else if(currForce.magnitude < 2.6f)
					player.ThrowEgg(TendederoPlayer.ThrowForce.Normal);
				else
					player.ThrowEgg(TendederoPlayer.ThrowForce.High);
			}
		}
		else
		{
			madeThrow = false;
		}
	}
}
