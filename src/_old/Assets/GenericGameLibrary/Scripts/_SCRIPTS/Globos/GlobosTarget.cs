/*
 * Particle hits inflate the balloon found under positionBallon. When no balloon is found, a hit
 * instead scores a point for PlayerNumber, spawns a new balloon and two explosion effects.
 * EnabledTube and DisabledTube show or hide the light, restore or zero the box collider, and swing
 * the "boca" child between its open and closed rotations. While inflating, the object jiggles and
 * plays a sound, and only one sound plays at a time.
 */
using UnityEngine;
using System.Collections;

public class GlobosTarget : MonoBehaviour {

	public Transform positionBallon;
	public float milPerParticle = 0.005f;
	public float speed = 5.0f;
	public GameObject ballonExplosionWater;
	public GameObject ballonExplosion;
	public int PlayerNumber;

	Transform boca;
	Quaternion openRot;
	Quaternion closeRot;
	Quaternion closeRotInitial = Quaternion.Euler (0.03159987f, 90, 72.71862f);
	float openCloseDuration = 0.5f;

	Vector3 initialColliderSize;

	bool move = false;

	Vector3 nextPoint;

	GameObject curBalloon;
	AudioManager audioManager;
	GlobosIncidental globosIncidental;
	Renderer luzRenderer;

	bool audioInfla = true;

	/// <summary>
	/// Caches the first GlobosBallon under positionBallon. A null or destroyed cache tests false,
	/// so it searches again.
	/// </summary>
	GameObject CurrrentBallon
	{
		get{
			if( !curBalloon ){
				GlobosBallon globo = positionBallon.GetComponentInChildren(typeof(GlobosBallon)) as GlobosBallon;
				if( globo ){
					curBalloon = globo.gameObject;
				}
			}
			return curBalloon;
		}
	}
	
	// Use this for initialization
	void Start () {
		// Stored so EnabledTube can restore the size after DisabledTube sets it to zero.
		initialColliderSize = ((BoxCollider)collider).size;

		curBalloon = null;

		luzRenderer = (transform.Find("luz").GetComponent(typeof(Renderer)) as Renderer);
	
		boca = transform.Find("boca");
		// The open pose is whatever rotation boca has at Start; the closed pose is the fixed Euler
		// value.
		openRot = boca.localRotation;
		closeRot = closeRotInitial;

		audioManager = GameObject.Find("AudioManager").GetComponent(typeof(AudioManager)) as AudioManager;
		globosIncidental = FindObjectOfType(typeof(GlobosIncidental)) as GlobosIncidental;
	}

	public void EnabledTube(){

		luzRenderer.enabled = true;
		((BoxCollider)collider).size = initialColliderSize;	//hacer collider visible
		StartCoroutine(Open());
	}

	public void DisabledTube(){

		luzRenderer.enabled = false;
		((BoxCollider)collider).size = Vector3.zero;			//hacer collider no visible
		StartCoroutine(Close());
	}

	void OnParticleCollision (GameObject other) {
		if(CurrrentBallon) {
			// Each hit grows every axis by milPerParticle; at 0.005, 200 hits add 1.0 to each
			// scale axis.
			CurrrentBallon.transform.localScale += (Vector3.one * milPerParticle);
			move = true;
			StartCoroutine("Derecha");

			// audioInfla blocks new inflate sounds until WaitForSoundInfla has waited for the
			// clip's length.
			if( audioInfla ){
				audioInfla = false;

				AudioSource sourceA = audioManager.PlayRandomBox(globosIncidental.globoInfla, Camera.main.transform, 0.12f, 1.0f);
				StartCoroutine(WaitForSoundInfla(sourceA));
			}
		}
		else{
			(GlobosGameState.current.PlayerScore[PlayerNumber])++;
			( FindObjectOfType(typeof(CommonHUD)) as CommonHUD ).DoAnimateGlow(PlayerNumber);
			InstantiateBallon();
			Instantiate(ballonExplosion, positionBallon.position, Quaternion.identity);
			Instantiate(ballonExplosionWater, positionBallon.position, Quaternion.identity);
			speed *= 1.5f;
		}
	}

	private void InstantiateBallon() {
		// The tag goes on whatever balloon the getter finds under positionBallon after the
		// message.
		positionBallon.SendMessage("CreateBallon");
		CurrrentBallon.tag = "Clone";
	}
	
	IEnumerator Close(){
		
		float startTime = Time.time;
		while (Time.time - startTime < openCloseDuration)
		{
			// t runs from 0 toward 1; for example, 0.25 s into the 0.5 s duration gives t = 0.5.
			float t = (Time.time - startTime) / openCloseDuration;
			boca.localRotation = Quaternion.Lerp(openRot, closeRot, t);
			yield return 0;
		}
		yield return 0;
	}

	IEnumerator Open(){
		
		float startTime = Time.time;
		audioManager.PlayRandomBox(globosIncidental.globosPen, Camera.main.transform, 1.0f, 1.0f);
		while (Time.time - startTime < openCloseDuration)
		{
			float t = (Time.time - startTime) / openCloseDuration;
			boca.localRotation = Quaternion.Lerp(closeRot, openRot, t);
			yield return 0;
		}
		yield return 0;
	}

	IEnumerator Derecha(){
		if(move){
			// Each step lerps 2% toward a point 0.03 away on x and z, so it moves 0.0006. The +,
			// -, -, + steps bring the object back to its start, 0.05 s apart.
			transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(transform.localPosition.x + 0.03f, transform.localPosition.y, transform.localPosition.z +0.03f), 0.02f);
			yield return new WaitForSeconds(0.05f);
			transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(transform.localPosition.x - 0.03f, transform.localPosition.y, transform.localPosition.z -0.03f), 0.02f);
			yield return new WaitForSeconds(0.05f);
			transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(transform.localPosition.x - 0.03f, transform.localPosition.y, transform.localPosition.z -0.03f), 0.02f);
			yield return new WaitForSeconds(0.05f);
			transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(transform.localPosition.x + 0.03f, transform.localPosition.y, transform.localPosition.z +0.03f), 0.02f);
		}
		move = false;
		yield return 0;
	}

	IEnumerator WaitForSoundInfla(AudioSource sourceA){

		yield return new WaitForSeconds(sourceA.clip.length);
		audioInfla = true;
	}
}
