using UnityEngine;
using System.Collections;

public class Pinata2Effects : MonoBehaviour {

	public Transform	pinataAsset;		// In-game asset
	public Transform	[]pinataParts;		// Asset's parts
	public Transform	explosionPlane;		// Explosion plane object
	public ParticleEmitter	hitEffect;				// Particles to spawn on hit
	public int			destroLevel;
	public float		appearTime		= 0.2f;	// Time the pinata takes to appear
	public float		initialHeight	= 2;
	public AudioClip	appearSound, breakSound, pointSound;
	public AudioClip	[]hitSounds;

	private Component[] pinataRenderers;	// Visible elements to hide on die
	private float		hitOffset		= 0.15f;// Time between hit and sound ( cross-fade time )
	
	private Animation	animationController;	// Reference to the asset's animation component
	private float		spawnTime		= 0.2f;
	private short		partIterator	= -1;	// Current part of the pinata
	private int			hitPlayer		= -1;	// Hitting player

	AudioManager		audioManager;
	CommonRemoteControl	commonRemoteControl;
	
	/* Publicly-accesible methods */

	// Plays the pinata die effects
	public void DoDie() {
		// Detaching lets the dying pinata keep its world position while the controller parents the
		// next one.
		base.transform.parent = null;	// Remove it from the spawner
		StartCoroutine(Die());			// Hide the pinata and play the break sound
	}

	// Manage hit effects
	public void DoGetHit(int damage) {
		StartCoroutine(GetHit());
		destroLevel += damage;								// Add the received damage to the current destroyLevel
		if (pinataParts.Length == 0) { return; }
		
		// Precedence gives partIterator*100/Length minus 1. With 4 parts the thresholds are -26,
		// then -1, 24 and 49, so the first two hits always drop a part. Only one part drops per
		// hit, and the cap keeps the index inside the array.
		if (destroLevel > (partIterator*100f/pinataParts.Length-1) && partIterator < pinataParts.Length-1 ) {	// Lose a part
			partIterator++;
			StartCoroutine(LosePart());
		}
	}

	/* Initial methods */

	void Start () {
		animationController = (Animation)pinataAsset.GetComponentInChildren(typeof(Animation));
		audioManager		= (AudioManager)GameObject.Find("/AudioManager").GetComponent(typeof(AudioManager));
		commonRemoteControl	= (CommonRemoteControl)GameObject.Find("/CommonRemoteControl").GetComponent(typeof(CommonRemoteControl));
		spawnTime = Time.time; 
		pinataRenderers = animationController.gameObject.GetComponentsInChildren(typeof(Renderer));		// Initialize pinataRenderers
		StartCoroutine(Appear());																		// Call the appear coroutine
		
		// Start requires the parent to hold a Pinata2Controller, so it must run before DoDie
		// detaches the pinata.
		Transform player = ((Pinata2Controller)base.transform.parent.GetComponent(typeof(Pinata2Controller))).player;
		hitPlayer = ((Pinata2PlayerActions)player.GetComponent(typeof(Pinata2PlayerActions))).playerNumber - 1;
	}

	private void PlayExplosion() {
		((ParticleEmitter)gameObject.GetComponentInChildren(typeof(ParticleEmitter))).Emit();
		((ParticleAnimator)gameObject.GetComponentInChildren(typeof(ParticleAnimator))).autodestruct = true;

		if (explosionPlane) {
			StartCoroutine(Explosion());
		}
	}

	/* Coroutines */
	
	IEnumerator GetHit() {
		yield return new WaitForSeconds (hitOffset); 				// Set hit sound with a delay
		audioManager.PlayRandomBox( hitSounds, transform, 3, 1, false, false );		// Make it louder ( 3 times )
		// A value of -1 means no player was found, so there is no rumble.
		if (hitPlayer != -1) {
			commonRemoteControl.DoMinWiimoteRumble(hitPlayer);
		}
		
		if (hitEffect) {	hitEffect.Emit(Random.Range(20,40));	}					// Spawn hit particles on hit, if the user specified any
		
		// All clips are stopped so nothing else stays blended under the hit clip.
		animationController.Stop();											// Stop all animations playing
		animationController.CrossFade("HitFromRight");						// Play hit animation
	}

	IEnumerator Die() {
		yield return new WaitForSeconds (hitOffset); 		// Set die sound
		audioManager.Play(breakSound, transform, 1, 1, false, false);
		PlayExplosion();									// Play the explosion animation
		
		for(short s = 0; s < pinataRenderers.Length; s++) {	// Hide all the visual elements of the pinata
			Renderer rendererComponent = pinataRenderers[s] as Renderer;
			rendererComponent.enabled = false;
		}
				
		// The wait lets the explosion and break sound play out before the object is removed.
		yield return new WaitForSeconds(0.5f);				// Wait short stagger
		Destroy(gameObject);
	}

	// Plays the spawn animation ( appear from the ground )
	IEnumerator Appear() {
		Vector3 position = transform.localPosition;			// Set initial position
		position.y = initialHeight;
		transform.localPosition = position;

		audioManager.Play(appearSound, transform);			// Appear sound

		while ((Time.time) < spawnTime+appearTime) {
			// Linear drop: with height 2 and appearTime 0.2, y is 1 at 0.1 s.
			position.y = initialHeight*(1-(Time.time-spawnTime)/appearTime);	// Set position relative to spawn time and appearTime
			transform.localPosition = position;
			yield return new WaitForEndOfFrame();
		} 

		// This snaps to 0 because the last frame of the loop can stop short of the ground.
		position.y = 0;										// Set final position
		transform.localPosition = position;
		
		animationController.Play("Start");					// Force the normal animation, so the hit ones don't break the game
	}
	
	// Plays the explosion effect
	IEnumerator Explosion() {
		float timeInterval = 0.1f,							// Effect time interval
				alpha,
				size;
		
		((Renderer)explosionPlane.GetComponent(typeof(Renderer))).enabled	= true;		// Enable renderer
		
		float startTime = Time.time;
		while ((Time.time - startTime) < timeInterval) {
			alpha	= (Time.time-startTime)/timeInterval;
			// The scale grows from 0.1 toward 0.3 over timeInterval.
			size	= 0.1f + alpha*0.2f;
			explosionPlane.localScale = new Vector3(size,size,size);

			yield return new WaitForEndOfFrame();
		} 
		
		((Renderer)explosionPlane.GetComponent(typeof(Renderer))).enabled	= false;
	}

	IEnumerator LosePart() {
		yield return new WaitForSeconds (hitOffset); 				// Set hit sound with a delay
		
		// This copy is the one the one-second wait below destroys.
		int part = partIterator;
		if (pinataParts[part]) {
			Rigidbody auxRigidbody = (Rigidbody)pinataParts[part].GetComponent(typeof(Rigidbody)); // Get reference to rigid body, and activate it so it can fall
			auxRigidbody.isKinematic = false;
			auxRigidbody.WakeUp ();
		}
		yield return new WaitForSeconds (1);				// Wait a second to destroy the object - on this time it should've gone off the screen
		if (pinataParts[part]) { Destroy(pinataParts[part].gameObject); }
	}	
}
