/*
 * Keeps this marker 0.05 units above Player each frame and destroys itself once Player is null or
 * destroyed.
 */
using UnityEngine;

public class LaTraesTarget : MonoBehaviour {
	public Transform Player;
	
	private Vector3 tempPlayer;

	void Update () {
		if(Player != null)
		{	
			tempPlayer = Player.position;
			tempPlayer.y += 0.05f;
			transform.position = tempPlayer;
		}else{
			Destroy(gameObject);
		}
	}
}
