using UnityEngine;

public class JalalacuerdaHumanPlayer : MonoBehaviour {
  	private JalalacuerdaPlayer player;

  	void  Start (){
		player = GetComponent("JalalacuerdaPlayer") as JalalacuerdaPlayer;
  	}

 	void  Update (){
		// playerIndex picks the Wii remote, so it must match that player's controller number.
		WiiRemote wiimote = WiiInput.GetControllerState((uint)player.playerIndex);
		float force = wiimote.accelerationSpeed;
		player.AddForce(force);
  	}
}
