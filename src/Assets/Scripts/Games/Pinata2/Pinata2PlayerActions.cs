/*
 * Carries out hits and jumps for one player. Hits damage the linked pinata, and a hit during a
 * jump becomes an air hit. isActive works as a lock: it starts set, OnActionComplete clears it,
 * and OnActionStart sets it again; each hit sends OnActionStart to itself until its hit time
 * passes. Jumps move along a sine arc and do not take the lock.
 */
using UnityEngine;
using System.Collections;

public class Pinata2PlayerActions : MonoBehaviour {
	public Pinata2Controller pinata;
	public int playerNumber;
	
	private Animation animationController;
	
	public float hitTime = 0.25f;
	public int hitDamage = 10;
	
	public int airHitDamage = 10;
	public float airHitTime = 0.25f;
	
	public float jumpTime = 1.5f;
	public float jumpHeight = 1.0f;
	
	private bool jumping = false;
	private bool isActive = true;
	
	public void DoHit() {
		// Returns while locked, so calls during hitTime or before the game starts do nothing.
		if(isActive) {
			return;
		}
		gameObject.SendMessage("OnActionStart",SendMessageOptions.DontRequireReceiver);
		if(!jumping) {
			StartCoroutine(Hit());
		} else {
			StartCoroutine(AirHit());
		}
	}
	
	public void DoJump() {
		// A second jump is refused until the current one lands.
		if(isActive || jumping) {
			return;
		}
		StartCoroutine(Jump());
	}
	
	void Start() {
		animationController = (Animation) gameObject.GetComponentInChildren(typeof(Animation));
		animationController["Hit"].speed = 1.2f;
		animationController["Idle"].wrapMode = WrapMode.Once;
	}
	
	void OnActionStart() {
		isActive = true;
	}
	
	void OnActionComplete() {
		isActive = false;
	}
	
	IEnumerator Hit() {
		pinata.DoTakeDamage(hitDamage);
		animationController.Play("Hit");
		yield return new WaitForSeconds(hitTime);
		gameObject.SendMessage("OnActionComplete",SendMessageOptions.DontRequireReceiver);
		animationController.CrossFade("Idle");
	}
	
	IEnumerator AirHit() {
		pinata.DoTakeDamage(airHitDamage);
		animationController.Play("HitAir");
		yield return new WaitForSeconds(airHitTime);
		gameObject.SendMessage("OnActionComplete",SendMessageOptions.DontRequireReceiver);
		// The jump may have ended during the hit, so the idle pose is chosen from the current
		// state.
		animationController.Play(jumping ? "IdleAir" : "Idle");
	}
	
	IEnumerator Jump () {
		jumping = true;
		animationController.Play("Jump");
		yield return new WaitForSeconds(.2f);
		float startTime = Time.time;
		Vector3 jumpPos = transform.position;
		animationController.CrossFade("IdleAir");
		// Height follows a half sine: zero at start and end, peaking at jumpHeight halfway, which
		// is 1.0 at 0.75 s with the defaults.
		while(Time.time < startTime + jumpTime) {
			Vector3 posDelta = jumpPos;
			float normalizedTime = (Time.time - startTime) / jumpTime;
			posDelta.y += jumpHeight * Mathf.Sin(Mathf.PI * normalizedTime);
			transform.position = posDelta;
			yield return new WaitForEndOfFrame();
		}
		// Returns exactly to the takeoff position, whatever the last frame's timing was.
		transform.position = jumpPos;
		animationController.Play("Idle");
		jumping = false;
	}
}
