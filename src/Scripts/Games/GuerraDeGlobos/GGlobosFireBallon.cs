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

	// Once a thrown balloon is gone, its thrower takes the next one (or, with none left, walks empty-handed).
	void OnDestroy(){
		if(ownerPlayer != null && transform.parent == null) ownerPlayer.SendMessage("AttachBalloon");
	}

	// After the fall the balloon rolls to a stop (unless a recharge takes it away first).
	public IEnumerator DoDecreseVelocity(){
		while(this != null && rigidbody.velocity.magnitude > 0.1f){
			rigidbody.velocity *= 0.9f;
			yield return new WaitForFixedUpdate();
		}
		if(this != null) rigidbody.velocity = Vector3.zero;
	}
}
