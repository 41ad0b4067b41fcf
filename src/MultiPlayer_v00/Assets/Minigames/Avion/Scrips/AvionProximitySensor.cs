/*
 * Plays a whoosh from this sensor when something enters it, unless the parent plane has crashed;
 * the audio container adds its own Playing check.
 */
using UnityEngine;

public class AvionProximitySensor : MonoBehaviour {

	AvionPlayer player;
	
	AvionAudioContainer audioContainer;

	// Use this for initialization
	void Start () {

		player = transform.parent.GetComponent(typeof(AvionPlayer)) as AvionPlayer;
		
		audioContainer = FindObjectOfType(typeof(AvionAudioContainer)) as AvionAudioContainer;
		
	}
	
	void OnTriggerEnter (Collider collInfo) {
		
		if(!player.crashed) {
			audioContainer.PlayWooshSound(transform);
		}
		
	}
	
}
