/*
 * Trigger that sets off scenery creatures: anything that enters plays its Fly animation and is
 * destroyed a second later, and those carrying AvionCrow also play the crow sound.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Avion/Avion NPC Activator")]
public class AvionNPCActivator : MonoBehaviour {
	
	AvionAudioContainer audioContainer;

	void Start () {
		
		audioContainer = FindObjectOfType(typeof(AvionAudioContainer)) as AvionAudioContainer;
		
	}
	
	void OnTriggerEnter (Collider collInfo) {
		
		if( collInfo.GetComponent(typeof(AvionCrow)) ) {
			audioContainer.PlayCrowSound(collInfo.transform);
		}
		
		collInfo.transform.animation.CrossFade("Fly");
		Destroy(collInfo.gameObject,1f);
		
	}
}
