/*
 * Drives one player's balloon through a pump, hold and release round. DoGrow adds air, and Update
 * bleeds it off while the balloon is not held, maps air linearly to scale and steps through size
 * stages with animation and texture swaps. Release after DoHold runs FlyUp until the game state
 * reaches Deflating; after that, air drains shotDeflateMultiplier times faster, and FlyDown runs
 * once it is empty. Release without a hold runs HoldFail with score zero. DoWin sets won, which
 * stops Update, and floats the balloon upward.
 */
using UnityEngine;
using System.Collections;

public class InfladoBalloonController : MonoBehaviour {

	//Audio
	public AudioManager audioManager;
	public AudioClip[] pumpSounds;
	public AudioClip[] emptySounds;
	float lastPumpSound;
	
	//Speeds
	public float maxAir = 200f;
	public float deflateSpeed = 5f;
	public float shotDeflateMultiplier = 10f;
	public float flySpeed = 10f;
	public float pumpSoundLength = 0.5f;

	//Size
	public float maxScale = 4f;
	public float[] popScales = { 1.5f, 3f };
	float initialScale;
	float failAltitude = 5f;

	//Vars
	[HideInInspector]public int score = -1;
	[HideInInspector]public int playerNumber = -1;
	float currentAir;
	bool holding;
	bool released;
	bool won;
	float popSpeed = 0.5f;
	float startTime;
	UnityEngine.Animation animationController;
	Material balloonMaterial;
	public Texture[] balloonTextures;
	CommonHUD commonHUD;
	enum PigSize{normal, medium, big, poping};
	PigSize currentSize;
	public Transform cameraLookAt;



	// Use this for initialization
	void Start () {
		commonHUD = (CommonHUD)FindObjectOfType(typeof(CommonHUD)) as CommonHUD;
		currentSize = PigSize.normal;

		initialScale = transform.localScale.x;
		animationController = gameObject.GetComponentInChildren(typeof(Animation)) as Animation;
		balloonMaterial = (gameObject.GetComponentInChildren(typeof(Renderer)) as Renderer).material;
		balloonMaterial.mainTexture = balloonTextures[0];
	}

	void Update(){
		if (won) return;

		//Changes size when pumping
		if (currentAir > 0){
			if (!holding){
				currentAir -=  deflateSpeed * Time.deltaTime * (!released ? 1 : shotDeflateMultiplier);
				// Linear map from air to scale: with an initial scale of 1, maxScale 4 and maxAir
				// 200, 100 air gives 1 + 0.5 * 3 = 2.5.
				float newScale = initialScale + currentAir/maxAir * (maxScale - initialScale);
				transform.localScale = new Vector3(newScale, newScale, newScale);
			
				// The poping state blocks all four checks while a transition coroutine runs. A
				// jump past both thresholds therefore runs Pop1 first, and Pop2 follows on a frame
				// after popSpeed.
				if (newScale > popScales[0] && currentSize == PigSize.normal) StartCoroutine(Pop1());
				if (newScale > popScales[1] && currentSize == PigSize.medium) StartCoroutine(Pop2());
				if (newScale < popScales[0] && currentSize == PigSize.medium) StartCoroutine(UnPop1());
				if (newScale < popScales[1] && currentSize == PigSize.big) StartCoroutine(UnPop2());
			}
		}else{
			// FlyDown sets holding to true, so this starts it only once.
			if (released && !holding) StartCoroutine(FlyDown());
			currentAir = 0;
		}
	}

	//Called from game logic
	public void DoGrow(){
		// Pumping stops counting once the player holds or releases. Air is clamped so that
		// GetAirLevel stays within 0 to 100.
		if (holding || released)return;
		currentAir += 1;
		if (currentAir > maxAir) currentAir = maxAir;
	    // Throttles the pump sound to one per pumpSoundLength seconds, even when DoGrow is called
	    // every frame.
	    if (Time.time - lastPumpSound > pumpSoundLength){
			audioManager.PlayRandomBox(pumpSounds, transform, 1f, 1f, false, false);
			lastPumpSound = Time.time;
		}
	}
	public void DoHold(){
		if (holding || released)return;
		holding = true;
	}
	public void Release(){
		released = true;
		if (holding){
			commonHUD.DoShowIndividualGlow(playerNumber, true, false);	
			commonHUD.DoAnimateGlow(playerNumber);
			StartCoroutine(FlyUp());
		}else{
			commonHUD.DoShowIndividualGlow(playerNumber, false, true);	
			commonHUD.DoAnimateGlow(playerNumber);
			StartCoroutine(HoldFail());
		}
	}

	//Called from game logic to see if player has air
	public bool IsEmpty(){
		if (currentAir <= 0) return true;
		return false;
	}

	public float GetAirLevel(){
		return currentAir/maxAir * 100;
	}

	public void DoWin(){
		commonHUD.DoShowIndividualGlow(playerNumber, true, false);	
		commonHUD.DoAnimateGlow(playerNumber);
		// Elapsed time since FlyUp ended, in tenths of a second, plus one. For example, 2.35 s
		// gives 23 + 1 = 24.
		score = Mathf.FloorToInt((Time.time - startTime) * 10) + 1;
		won = true;
		StartCoroutine(Win());
	}


	IEnumerator FlyUp(){
		Vector3 position = transform.position;
		InfladoGameState gameState = (InfladoGameState)GameObject.Find("/GameState").GetComponent(typeof(InfladoGameState));
		bool once = false;
		// Keeps air above zero, so that once holding clears, Update deflates before it reaches the
		// empty branch.
		currentAir++;
		while (gameState.GetState() != InfladoGameState.InfladoState.Deflating){
			if (!once) position.y += Time.deltaTime * flySpeed;
			// once latches when the balloon passes both y 1 and the camera target. From then on it
			// is pinned to that target's height.
			if (position.y > 1){
				if (position.y > cameraLookAt.position.y) once = true;
			}
			if (once)position.y = cameraLookAt.position.y;
			transform.position = position;
			yield return new WaitForEndOfFrame();
		}
		// Clearing holding lets Update start deflating at the shot rate, because released is true.
		holding = false;
		startTime = Time.time;
    }
	IEnumerator FlyDown(){
		//Is called for the winner, as this does not have to affect the score
		if (score == -1) score = Mathf.FloorToInt((Time.time - startTime) * 10);
		holding = true;
		Vector3 position = transform.position;
		audioManager.PlayRandomBox(emptySounds, transform, 1f, 1f, false, false);
		commonHUD.DoShowIndividualGlow(playerNumber, false, true);	
		commonHUD.DoAnimateGlow(playerNumber);
		// Descends at a quarter of flySpeed until y reaches zero or below, with no clamp.
		while (position.y > 0){
			position.y -= Time.deltaTime * flySpeed/4;
			transform.position = position;
		    yield return new WaitForEndOfFrame();
		}
	}
	IEnumerator HoldFail(){
		score = 0;
		Vector3 position = transform.position;
		currentAir = 0;
		// Rises at half flySpeed, and then the step below snaps y to failAltitude to remove the
		// overshoot of the last frame.
		while (position.y < failAltitude){
			position.y += Time.deltaTime * flySpeed/2;
			transform.position = position;
		    yield return new WaitForEndOfFrame();
		}
		position.y = failAltitude;
		transform.position = position;
	}

	#region Pop/UnPop scales
	IEnumerator Pop1(){
		currentSize = PigSize.poping;
		animationController["Pop1"].speed = 1;
		animationController["Pop1"].time = 0;
		animationController.Play("Pop1");
		balloonMaterial.mainTexture = balloonTextures[1];
		yield return new WaitForSeconds(popSpeed);
		animationController.Play("Idle2");
		currentSize = PigSize.medium;
	}
	IEnumerator Pop2(){
		currentSize = PigSize.poping;
		animationController["Pop2"].speed = 1;
		animationController["Pop2"].time = 0;
		animationController.Play("Pop2");
		balloonMaterial.mainTexture = balloonTextures[2];
		yield return new WaitForSeconds(popSpeed);
		animationController.Play("Idle3");
		currentSize = PigSize.big;
	}
    IEnumerator UnPop1(){
		currentSize = PigSize.poping;
		// Plays the Pop1 clip backwards from time popSpeed, reversing the grow over the same wait.
		// The texture goes back only after the wait.
		animationController["Pop1"].speed = -1;
		animationController["Pop1"].time = popSpeed;
		animationController.Play("Pop1");
		yield return new WaitForSeconds(popSpeed);
		balloonMaterial.mainTexture = balloonTextures[0];
		animationController.Play("Idle1");
		currentSize = PigSize.normal;
	}
	IEnumerator UnPop2(){
		currentSize = PigSize.poping;
		animationController["Pop2"].speed = -1;
		animationController["Pop2"].time = popSpeed;
		animationController.Play("Pop2");
		yield return new WaitForSeconds(popSpeed);
		balloonMaterial.mainTexture = balloonTextures[1];
		animationController.Play("Idle2");
		currentSize = PigSize.medium;
	}
  

	#endregion
	/// <summary>
	/// Rises 20 units above the start at flySpeed / 5. With the default flySpeed of 10 that is 2
	/// units per second, about 10 s.
	/// </summary>
	IEnumerator Win(){
		Vector3 startPosition = transform.position;
		Vector3 position = startPosition;
		float maxAltitude = 20;
		while (position.y - startPosition.y < maxAltitude){
			position.y += Time.deltaTime * flySpeed/5;
			transform.position = position;
		    yield return new WaitForEndOfFrame();
		}
	}
}
