/*
 * Runs one player's run-up and jump toward a line of cows. While the player has not jumped, Update
 * moves the player and the main camera by speed each frame, drives the dirt emitter and the run or
 * trot animations, and calls Crashed if the next step would reach limit. MakeJump is the public
 * entry for the jump input: it either fails the attempt or calls DoJump, which turns the run speed
 * into a jump speed. Update then carries the jump forward until limit, where the first cow is hit
 * through HitCow. Crashed and the failed MakeJump branches start the ReStart coroutine, which
 * calls gameState.ReStart; Crashed and HitCow also disable this component.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Vacas/Vacas Player")]
public class VacasPlayer : MonoBehaviour {
	public int playerNumber = 0;
	public bool makejump;
	public bool jumped;
	public float speed = 0f;
	public float maxSpeed = 15f;
	public float speedIncrement = 0.2f;
	public float slowDown = 0.01f;
	public float jumpCamera = 10;
	public int score = 0;
	public ParticleEmitter dirtEffect;
	/// <summary>
	/// X position of the cows: the run crashes before reaching it, and a jump hits the first cow on
	/// reaching it.
	/// </summary>
	public float limit = 13.58f;
	public bool inPlay = false;
	public VacasGameState gameState;
	public VacasPool pool;
	public float minimumJumpDistance = 6f;
	public float minimumInput = 1.3f;
	/// <summary>
	/// Time spent airborne, added up while a jump with speed of at least 1 is under way.
	/// </summary>
	float cameraJump = 0;
	VacasCow firstScript;
	/// <summary>
	/// Seconds spent at or above maxSpeed during the run-up; DoJump turns it into extra jump speed.
	/// </summary>
	float maxSpeedTime = 0;
	bool humanPlayer;
	GameObject firstCow;
	Rigidbody thisRigid;
	Animation thisAnimation;
	VacasGameHUD gameHud;
	CommonRemoteControl commonControl;
	ButtonAid buttonAid;
	bool buttonAidShown;

	void Start () {
		buttonAid = FindObjectOfType(typeof(ButtonAid)) as ButtonAid;
		commonControl = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		firstCow = GameObject.Find ("Vaca");
		thisRigid = (Rigidbody)GetComponent(typeof(Rigidbody));
		thisAnimation = (Animation)GetComponentInChildren(typeof(Animation));
		gameHud = (VacasGameHUD)GameObject.Find ("GameHUD").GetComponent(typeof(VacasGameHUD));
		firstScript = (VacasCow) firstCow.GetComponent(typeof(VacasCow)); 
		cameraJump = 0;
		// Both values are set again here, so any value given in the Inspector is replaced by 6 and
		// 1.3.
		minimumJumpDistance = 6f;
		minimumInput = 1.3f;

	}

	void Update () {
		// Nothing moves while the game is paused with a time scale of zero.
		if(Time.timeScale == 0)
			return;

        // The button hint is shown once, the first frame the player is between x 3 and 12.
        if(!buttonAidShown)
        {
            // Play button press animation
            if(transform.position.x >= 3f && transform.position.x <= 12f)
            {
                buttonAidShown = true;
                buttonAid.ShowButton();
            }
        }

        if(jumped)
		{
			// A jump always leaves DoJump with a speed of at least 1, but MakeJump's early-jump
			// branch sets jumped with speed 0, so that player stays where it is.
			if (speed >= 1f)
			{
				cameraJump += Time.deltaTime;
				if (transform.position.x >= limit)
				{
					firstScript.GettingHit(gameObject);
					HitCow();
				}

				// The jump travels at a fixed 15 units per second, whatever the jump speed, and
				// the camera follows at jumpCamera.
				transform.Translate (15 * Time.deltaTime, 0, 0);
				// Salto de  camara
				Camera.main.transform.Translate (jumpCamera * Time.deltaTime, 0, 0);
			}
		}
		else
		{
			if (speed > 0f)
			{
				// Hard coded emmiter
				if(!dirtEffect.emit)
				{
					dirtEffect.emit = true;
				}

				// Dirt is thrown back harder as speed rises; at speed 10 the world velocity is
				// -0.33 on x and emission runs from 20 to 200.
				dirtEffect.worldVelocity = new Vector3(speed / -30f, 0f, 0f);
				dirtEffect.minEmission = speed * 2f;
				dirtEffect.maxEmission = speed * 20f;

				if(speed >= maxSpeed)
				{
					maxSpeedTime += Time.deltaTime;
				}
			}
			else
			{
				dirtEffect.emit = false;
			}

			// Checks the position the next step would reach, so the player stops short of limit;
			// the !jumped test repeats the if above and is always true here.
			if (transform.position.x + speed * Time.deltaTime >= limit && !jumped)
			{
				Crashed();
			}
			
			transform.Translate(speed * Time.deltaTime, 0, 0);
			Camera.main.transform.Translate(speed * Time.deltaTime, 0, 0);
			
			DoAnimation ();
		}
    }

    void Crashed()
    {
		// starts finish
		gameState.hudController.DoShowIndividualGlow(playerNumber, false, true);
		gameState.hudController.DoAnimateGlow(playerNumber);

        jumped = true;
		thisRigid.useGravity = true;
		thisRigid.freezeRotation = true;
		// Knocks the player back and up; backward force grows with speed, so speed 10 gives -20 -
		// 150 = -170 on x against 200 upward.
		thisRigid.AddForce(-20 - (speed * 15), 200f, 0f);	
		StartCoroutine("ReStart");
		// Disabling the component stops Update, so the player moves only under physics after this.
		enabled = false;	
		buttonAid.HideButton();
    }
	
	void HitCow()
	{
		// humanPlayer holds the flag given to the last MakeJump call, so only human players feel
		// the rumble.
		if(humanPlayer)
			MakeRumble();

		gameState.hudController.DoShowIndividualGlow(playerNumber, true, false);
		gameState.hudController.DoAnimateGlow(playerNumber);

		thisAnimation.CrossFade("finishJump");
		thisRigid.useGravity = true;
		thisRigid.AddForce(-200, 20f, 0f);
		dirtEffect.emit = false;
		// Stops Update so no further movement or second hit occurs.
		enabled = false;
		buttonAid.HideButton();
	}
	
	void DoAnimation()
	{
		// Called every frame from Update; Running and Trotting are started as new coroutines each
		// time and finish after one yield.
		if(!inPlay)
			return;
		
		if(jumped)
			return;
		
		if(speed <= 0)
		{
			thisAnimation.CrossFade("IdleWait");
		}
		else if(speed > 5f)
		{
			StartCoroutine("Running");
		}
		else
		{
			StartCoroutine("Trotting");
		}
	}
	
	IEnumerator Running()
	{
		if(thisAnimation.IsPlaying("Run"))
			thisAnimation["Run"].speed = (speed - 3f) / maxSpeed * 3f;
		else
		    thisAnimation.CrossFade("Run");
		
		yield return 0;
	}
	
	IEnumerator Trotting()
	{
		if(thisAnimation.IsPlaying("Trot"))
			yield return 0;
		else
			thisAnimation.CrossFade("Trot");
		
		yield return 0;
	}
	
	IEnumerator ReStart ()
	{	    
	    gameState.ReStart();
		dirtEffect.emit = false;
		thisAnimation.wrapMode = WrapMode.Once;
		thisAnimation.CrossFade("finishJump");
	    // finishJump plays once for one second before the looping idle is queued behind it.
	    yield return new WaitForSeconds(1f);
		thisAnimation.wrapMode = WrapMode.Loop;
		thisAnimation.CrossFadeQueued("IdleWait");
	}
	
	// Player action, makes a jump
	public void MakeJump(bool isHuman)
	{
		buttonAid.HideButton();
		humanPlayer = isHuman;
		
		// Jumping at or before minimumJumpDistance is too early: the turn fails with speed 0 and
		// ReStart runs.
		if(transform.position.x <= minimumJumpDistance)
		{
			// starts finish
			gameState.hudController.DoShowIndividualGlow(playerNumber, false, true);
			gameState.hudController.DoAnimateGlow(playerNumber);

			speed = 0f;
			jumped = true;
			thisAnimation.CrossFade("startJump");
			StartCoroutine("ReStart");
		}
		
		else if(speed >= 1f)
		{				
			DoJump();
			// Enabling the first cow's script when a jump succeeds.
			firstScript.enabled = true;
		}
		else
		{
			// Too slow to jump: the player leaves play and the turn restarts.
			jumped = false;
			inPlay = false;
			speed = 0f;
			thisAnimation.CrossFade("startJump");			
			StartCoroutine("ReStart");
		}
	}

	
	void DoJump()
	{
		thisAnimation.wrapMode = WrapMode.Once;
		thisAnimation.CrossFade("startJump");
		speed = speed / 1.5f;
		// maxCows is an int, so the division truncates before the float conversion; 60 gives (60 -
		// 5) / 2 = 27.
		float poolMaxCows = (pool.maxCows-5)/2;
		// Distance of the whole-unit take-off point from x 9; the cube of it is taken off the
		// speed, so x 9.4 costs nothing and x 12 costs 27.
		float v = Mathf.Abs((int)transform.position.x - 9);
		// Example with maxCows 60: run speed 15 becomes 10, then 10 + 13.5 - 0 = 23.5 at x 9.4;
		// one second at max speed adds 27 / 2.1 = 12.86, giving 36.36.
		speed = speed + (poolMaxCows/2) - Mathf.Pow(v, 3f);
		speed = speed + maxSpeedTime * (poolMaxCows / 2.1f);

		// Clamps the result between 1 and twice poolMaxCows, which is 54 with maxCows 60.
		if (speed > poolMaxCows*2){
			speed = poolMaxCows*2;
		}
		else if(speed <= 1){
			speed = 1f;
		}

		gameHud.ShowCount (playerNumber);
		makejump = true;
		jumped = true;
	}
	
	public byte GetForce()
	{
		// Rounds speed to the nearest whole number for the byte result, so 36.36 gives 36.
		return (byte)Mathf.RoundToInt(speed);
	}
		
	public void SetInput(float inputValue)
	{
		// This local hides the humanPlayer field; the value goes on only when a VacasHumanPlayer
		// is on the same object.
		var humanPlayer = GetComponent(typeof(VacasHumanPlayer)) as VacasHumanPlayer;
		
		if(humanPlayer)
		{
			humanPlayer.minInputValue = inputValue;

		}
	}
	
	
	public void MakeRumble()
	{
		commonControl.DoWiimoteRumble(playerNumber, 0.8f);
	}
}
