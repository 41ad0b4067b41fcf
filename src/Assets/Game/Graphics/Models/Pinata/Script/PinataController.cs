/*
 * Runs one pinata's life. It descends from initialHeight to the ground while the game master plays
 * a pull animation, then accepts hits. Each accepted hit sends one candy toward the hitter after
 * waitForCandy. The hit that empties hitPoints scatters breakCandy more candies and destroys the
 * pinata. If it is not broken within lifeTime of spawning, it rises away and is destroyed.
 * isActive works as a lock: it is true during the appear, escape and death sequences, and while
 * set it blocks both hits and the lifetime check.
 */
using UnityEngine;
using System.Collections;

public class PinataController : MonoBehaviour {
	public int hitPoints;
	public int breakCandy;
	public float candySpread = 2f;
	public Transform candyPrefab;
	
	public Transform pinataAsset;
	public Renderer pinataRenderer;
	public ParticleEmitter hitEffect;
	public Transform shadowAsset;
	
	public float lifeTime = 3f;
	public float waitForCandy = 0.4f;
	public float appearTime = 0.2f;
	public float escapeTime = 0.2f;
	public float initialHeight = 3.5f;
	
	float spawnTime;
	bool isActive;
	Animation animationController;
	
	int hitPointsLeft;
	
	int hitPlayer = -1;
	
	public AudioClip appearSound;
	public AudioClip escapeSound;
	public AudioClip breakSound;
	public AudioClip[] hitSounds;
    private Transform candyHolder;
    private AudioManager audioManager;
    private PinataGameMaster gameMaster;
    private CommonRemoteControl commonRemoteControl;
	
    void Start () {
        candyHolder = GameObject.Find("/Candy").transform;
        audioManager = (AudioManager)FindObjectOfType(typeof(AudioManager));
        gameMaster = (PinataGameMaster)FindObjectOfType(typeof(PinataGameMaster));
        commonRemoteControl = (CommonRemoteControl)FindObjectOfType(typeof(CommonRemoteControl));
		hitPointsLeft = hitPoints;
		animationController = (Animation)pinataAsset.GetComponentInChildren(typeof(Animation));
		spawnTime = Time.time;
		OnActionStart();
		StartCoroutine(AppearAnimation());
	}
	
	void FixedUpdate () {
		// Because Escape sets isActive itself, the lifetime check fires Escape only once.
		if(isActive) {
			return;
		}
		if(Time.time > spawnTime + lifeTime) {
			Escape();
		}
	}
	
	void OnActionStart() {
		isActive = true;
	}
	
	void OnActionComplete() {
		isActive = false;
	}
	
	void Die() {
		isActive = true;
		transform.parent = null;
		collider.isTrigger = true;
		StartCoroutine(DieAnimation());
	}
	
	void Escape() {
		transform.parent = null;
		collider.isTrigger = true;
		OnActionStart();
		gameMaster.DoPull();
		StartCoroutine(EscapeAnimation());
	}
	
	void PlayExplosion() {
		((ParticleEmitter)gameObject.GetComponentInChildren(typeof(ParticleEmitter))).Emit();
		((ParticleAnimator)gameObject.GetComponentInChildren(typeof(ParticleAnimator))).autodestruct = true;
	}
	
	//------------------------------ actions ------------------------------//
	
	public void DoGetHit(Transform hitter) {
		if(isActive) {
			return;
		}
		// playerNumber is one-based, so player 1 rumbles index 0. hitPlayer stays -1 until the
		// first hit.
		hitPlayer = ((PinataPlayerActions)hitter.GetComponent(typeof(PinataPlayerActions))).playerNumber - 1;
		hitPointsLeft--;
		if(hitPointsLeft <= 0) {
			hitter.SendMessage("OnPinateBroken", SendMessageOptions.DontRequireReceiver);
			Die();
		}
		else {
			StartCoroutine(GetHit(hitter));
		}
		
		// Runs for every accepted hit, including the breaking one. With breakCandy = 5, the last
		// hit releases 6 candies: 5 scattered by DieAnimation and 1 sent to the hitter.
		StartCoroutine(YieldCandy(hitter));
	}
	
	//------------------------------ coroutines ------------------------------//
	IEnumerator GetHit (Transform hitter) {
		yield return new WaitForSeconds(waitForCandy);
		animationController.Stop();
		audioManager.PlayRandomBox(hitSounds, transform, 3f, 1f);
		if(hitPlayer != -1)
            commonRemoteControl.DoWiimoteRumble(hitPlayer, 0.3f);
		if(hitEffect)
			hitEffect.Emit(Random.Range(20, 40));
		// A pinata to the right of the hitter plays HitFromLeft; otherwise it plays HitFromRight.
		if(transform.position.x > hitter.position.x) {
			animationController.CrossFade("HitFromLeft");
		}
		else {
			animationController.CrossFade("HitFromRight");
		}
	}
	
	IEnumerator DieAnimation() {
		yield return new WaitForSeconds(waitForCandy);
		for(short i = 0; i < breakCandy; i++) {
			Vector3 startPosition = transform.position;
            // Candy always starts at height 2, whatever the pinata's height. It stays parented
            // under candyHolder until GetPicked clears the parent.
            startPosition.y = 2;
            Transform candy = Instantiate(candyPrefab, startPosition, Quaternion.identity) as Transform;
            candy.transform.parent = candyHolder;
			((PinataCandyController)candy.GetComponent(typeof(PinataCandyController))).FallRandom(candySpread);
		}
		audioManager.Play(breakSound, transform, 1f, 1f);
		if(hitPlayer != -1)
            commonRemoteControl.DoWiimoteRumble(hitPlayer, 0.5f);
        Destroy(shadowAsset.gameObject);
		PlayExplosion();
		// The renderer is hidden while the explosion particles play, and the object itself is
		// destroyed half a second later.
		pinataRenderer.enabled = false;
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}
	
	IEnumerator EscapeAnimation() {
		yield return new WaitForSeconds(0.2f);
		animationController.Play("Start");
		float startTime = Time.time;
		Vector3 newPosition = transform.position;
		// The shadow is detached so it stays put while the pinata rises, and it is destroyed at
		// the end.
		shadowAsset.parent = null;
		audioManager.Play(escapeSound, transform);
		while(Time.time < escapeTime + startTime) {
            // Height rises linearly from 0 to initialHeight. With initialHeight 3.5 and escapeTime
            // 0.2, it is 1.75 after 0.1 s.
            newPosition.y = initialHeight * (Time.time - startTime) / escapeTime; 
			transform.position = newPosition;
			yield return new WaitForEndOfFrame();
		}
		Destroy(shadowAsset.gameObject);
		Destroy(gameObject);
	}
	
	IEnumerator YieldCandy(Transform hitter) {
		yield return new WaitForSeconds(waitForCandy);
		Vector3 startPosition = transform.position;
		startPosition.y = 2;
		Transform candy = Instantiate(candyPrefab, startPosition, Quaternion.identity) as Transform;
		((PinataCandyController)candy.GetComponent(typeof(PinataCandyController))).FallTorwards(hitter);
	}
	
	IEnumerator AppearAnimation () {
		gameMaster.DoPull();
		Vector3 newPosition = transform.position;
		newPosition.y = initialHeight;
		transform.position = newPosition;
		audioManager.Play(appearSound, transform);
		
		while(Time.time < spawnTime + appearTime) {
			// Descends linearly from initialHeight to 0 over appearTime, measured from the
			// spawnTime set in Start.
			newPosition.y = initialHeight * (1 - (Time.time - spawnTime) / appearTime); 
			transform.position = newPosition;
			yield return new WaitForEndOfFrame();
		}
		newPosition.y = 0f;
		transform.position = newPosition;
		animationController.Play("Start");
		appearTime = Time.time;
		// Only from here can the pinata be hit and its lifetime expire.
		OnActionComplete();
	}
}
