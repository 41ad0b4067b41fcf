using UnityEngine;

public partial class GGlobosHumanPlayer : MonoBehaviour {

	// Move with the nunchuk stick; throw on A/B down, recharge on A/B up, as with the bare remote
	void NunckInput () {
		
		if(thisRemote.GetButtonDown(WiiButton.A) || thisRemote.GetButtonDown(WiiButton.B)){
			if(!thisPlayer.throwBalloon && thisPlayer.GetBallonCount() > 0)thisPlayer.DoShotBalloon();
		}
		
		if(thisRemote.GetButtonUp(WiiButton.A) || thisRemote.GetButtonUp(WiiButton.B)){
			if(thisPlayer.GetBallonCount() == 0 && canTakeAmmunition)thisPlayer.ChargeBallons();
		}

		movementDirection.x = thisRemote.nunchuk.stick.x;
		movementDirection.z = thisRemote.nunchuk.stick.y;

		transform.position = new Vector3(transform.position.x, 0, transform.position.z);
	}
}
