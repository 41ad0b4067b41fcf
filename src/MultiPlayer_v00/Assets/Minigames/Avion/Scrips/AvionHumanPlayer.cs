/*
 * Drives a human player's plane from its remote's vertical orientation. Tilts beyond ±range move
 * the plane by the negated tilt, and tilts strictly inside the dead zone clear the moving flag so
 * the plane eases back level.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Avion/AvionHumanPlayer")]
public class AvionHumanPlayer : MonoBehaviour {

	AvionPlayer thisPlayer;
	
	WiiRemote thisRemote;
	Vector2 orientation;
	
	public float range = 0.05f; //rango de deteccion estático del mando
	void Start () {
		
		thisPlayer = GetComponent(typeof(AvionPlayer)) as AvionPlayer;

		WiiInput.SetHoriParam((uint) thisPlayer.playerNumber, 0.05f, 0.8f);

	}
	
	void Update () {
		
			thisRemote = WiiInput.GetControllerState((uint) thisPlayer.playerNumber);

			orientation = thisRemote.verticalOrientation;
			if(thisRemote.verticalOrientation.y > range) {
				thisPlayer.Move(-1 * orientation.y);
			}
			if(thisRemote.verticalOrientation.y < -1 * range ) {
				thisPlayer.Move(-1 * orientation.y);
			}
			
			if(orientation.y < range && orientation.y > -1 * range) {
				thisPlayer.moving = false;
			
			}
	}
}
