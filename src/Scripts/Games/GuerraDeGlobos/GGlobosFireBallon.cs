using UnityEngine;
using System.Collections;

// A thrown water balloon (a trigger): enabled by GGlobosPlayer.DoThrowBallon. While enableTime lasts, touching another
// player who is not immune wets him and gives the thrower a point.
public class GGlobosFireBallon : MonoBehaviour {

	public GameObject ownerPlayer;
	public bool ricochete = false;
	public bool enableTime = true;

	void OnTriggerEnter(Collider other){
		if(!enabled || !enableTime) return;
		GGlobosPlayer target = null;
		for(Transform t = other.transform; t != null && target == null; t = t.parent){
			target = t.GetComponent(typeof(GGlobosPlayer)) as GGlobosPlayer;
		}
		if(target == null || target.gameObject == ownerPlayer || target.isImmune) return;
		GGlobosPlayer owner = ownerPlayer.GetComponent(typeof(GGlobosPlayer)) as GGlobosPlayer;
		target.ApplyDamage(ownerPlayer.transform);
		owner.AddPoint();
		enableTime = false;
		renderer.enabled = false;
	}

	// After the fall the balloon rolls to a stop.
	public IEnumerator DoDecreseVelocity(){
		while(rigidbody.velocity.magnitude > 0.1f){
			rigidbody.velocity *= 0.9f;
			yield return new WaitForFixedUpdate();
		}
		rigidbody.velocity = Vector3.zero;
	}
}
