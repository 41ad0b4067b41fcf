/*
 * A trigger zone that lets a player charge balloons only if its name digit matches this object's.
 * Leaving clears the flag for any player.
 */
using UnityEngine;

public class GGlobosBaseCollider : MonoBehaviour {

	public int playerNumber = -1;
	[HideInInspector] public float minProximityToBases = 4.0f;
	
	void OnTriggerEnter(Collider other) {
		string otherObjectName = other.gameObject.name;
		if( otherObjectName.Contains("Player") ){
			// A name such as "Player2" gives "2" at index 6, which must equal this object's name
			// character at index 4. Shorter names or non-digits throw.
			string otherPlayerNumber = otherObjectName.Substring(6,1);
			string container=gameObject.name.Substring(4,1);
			// Set for any entering player, matching or not.
			playerNumber=int.Parse(otherPlayerNumber);
			if( otherPlayerNumber.CompareTo(container)==0 ){
				GameObject player = other.gameObject;
	 			GGlobosPlayer globosPlayer = player.GetComponent(typeof(GGlobosPlayer)) as GGlobosPlayer;
	 			globosPlayer.canChargeBallons = true;
			}
		}
	}

	void OnTriggerExit(Collider other) {
		string otherObjectName = other.gameObject.name;
		if( otherObjectName.Contains("Player") ){
			GameObject player = other.gameObject;
 			GGlobosPlayer globosPlayer = player.GetComponent(typeof(GGlobosPlayer)) as GGlobosPlayer;
 			globosPlayer.canChargeBallons = false;
		}
	}
	
	void OnDrawGizmos() {
		Gizmos.color = Color.red;		
		// Draws minProximityToBases, not the collider's bounds.
		Gizmos.DrawWireSphere(transform.position, minProximityToBases);
	}
}
