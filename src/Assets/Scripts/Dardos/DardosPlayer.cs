/*
 * Spawns and launches darts for one player. ThrowDart creates a dart tagged with this player's
 * colour and number and pushes it along the aim ray. Activate switches the player on or off and
 * moves it just in front of the main camera.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Dardos/DardosPlayer")]
public class DardosPlayer : MonoBehaviour {
	
	public GameObject defaultDart;
	public int[] throwingForces = {300,800};
	public float minInput = 1.1f;
	public Color playerColor;
	public int PlayerNumber;
	public bool Active;
	private GameObject dartInFlight;
	
	public void ThrowDart(Ray ray, float throwForce)
	{
		// A new dart is allowed only after the previous one is destroyed, since Unity's == treats
		// a destroyed object as null.
		if (dartInFlight==null && Active)
		{
			dartInFlight = (GameObject)Instantiate(defaultDart, transform.position, defaultDart.transform.rotation);
			DardosDart tempDart = (DardosDart)dartInFlight.GetComponent(typeof(DardosDart));
			tempDart.setPlayerColor(playerColor);
			tempDart.SetPlayerNumber(PlayerNumber);
			Rigidbody dartBody = (Rigidbody)dartInFlight.GetComponent(typeof(Rigidbody));
			// The force has two levels: an input of 1.4 against minInput 1.1 uses 800, anything
			// lower uses 300.
			if (throwForce >= minInput)
				dartBody.AddForce(ray.direction*throwingForces[1]);
			else
				dartBody.AddForce(ray.direction*throwingForces[0]);
		}
	}
	public void Activate(bool setState, Color playerCol, string charact)
	{
		Active = setState;
		playerColor = playerCol;
		transform.position = new Vector3(transform.position.x,Camera.main.transform.position.y,Camera.main.transform.position.z+1.0f);
		
	}
}
