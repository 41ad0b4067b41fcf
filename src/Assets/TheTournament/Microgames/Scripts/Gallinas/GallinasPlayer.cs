using UnityEngine;
using System.Collections;

// ** Require MoveController
[RequireComponent (typeof (MoveController))]

public class GallinasPlayer : MonoBehaviour 
{
	// *** SETUP IN INSPECTOR ***
	
	// Each player has its number
	public int playerNumber;
	
	// Is this player performing an action?
	public bool isActive = false;
	
	// Reference to its egg
	public GameObject myEgg;
	
	// *** PRIVATE ***
	float initialY;
	
	// Controller manager movement speeds
	private float catchSpeed;
	/// <summary>
	/// freeSpeed keeps the controller's original top speed so DoThrow and DoGetPushed can restore
	/// it.
	/// </summary>
	private float freeSpeed;
	
	// Hold chicken
	[HideInInspector]
	public bool chickenOnHands = false;
	
	// Checking for carry condition
	[HideInInspector]
	public bool carringChicken = false;
		
	// Controller manager
	private MoveController controller;
	
	// Animation
	private Animation animationControl;
	
	// Keep chicken transform reference
	private Transform currentChicken;
	
	// GameState
	private GallinasGameState gamesState;
	
	// Collision manager
	[HideInInspector]
	public GallinasColliderManager collisionControl;
	
	// Game status
	private bool gameStop = false;
	
	/// <summary>
	/// A thrown chicken heads for myEgg only from closer than this.
	/// </summary>
	public float minDistanceToGoal = 5.0f;
	
	// Initialize
	void Start () 
	{
		// Get the GameState
		gamesState = FindObjectOfType(typeof(GallinasGameState)) as GallinasGameState;
		// Keep the starting height
		initialY = transform.position.y;
		// Get MoveController
		controller = GetComponent(typeof(MoveController)) as MoveController;
		// Cache the Animation component
		animationControl = GetComponentInChildren(typeof(Animation)) as Animation;
		// Grab the collider manager in the face model
		collisionControl = (GallinasColliderManager)gameObject.GetComponentInChildren(typeof(GallinasColliderManager));
				
		// Wrap default animations
		animationControl["IdleWait"].wrapMode = WrapMode.Loop;
		animationControl["Run"].wrapMode = WrapMode.Loop;
		
		// Carrying speed is 70% of the top speed read at Start, e.g. 10 becomes 7.
		catchSpeed = controller.runTopSpeed * 0.7f;
		freeSpeed = controller.runTopSpeed;
	}
	
	// Operate every frame
	void Update()
	{
		// Check if the game is paused
		if (Time.timeScale == 0) return;
		
		// Lock y axis
		if(transform.position.y != initialY) transform.position = new Vector3(transform.position.x, initialY, transform.position.z);
	}
	
	// Player starts an action
	void StartAction()
	{
		// Check if we're on the field
		if (!controller.enableMoveController) return;
		
		// StartAction only locks when movement is enabled and ActionFinish only unlocks when it is
		// disabled, so repeated calls change nothing.
		isActive = true;
		controller.enableMoveController = false;
	}
	public void ActionFinish()
	{
		// Check if we're free to move
		if (controller.enableMoveController) return;
		
		isActive = false;
		controller.enableMoveController = true;
	}
	
	/* CATCH */
	public void Catch()
	{
		// Ignore if it's stopped
		if (gameStop) return;
		// Check if we're on the field
		if (!controller.enableMoveController) return;
		
		bool wasCarrying = false;
		// Check for chicken catch - Chicken delivery
		if (carringChicken) {
			// Drop chicken - throw chicken home baby
			StartCoroutine("DoThrow");
			
			// Update state
			StartAction();
			// Cleared only after DoThrow has run up to its first yield, because that part checks
			// carringChicken; clearing it first would skip the throw.
			carringChicken = false;
			wasCarrying = true;
		}
		
		if (!wasCarrying) {
			
			bool isStealing = true;
			// Update collider position based in the current egg position
			collisionControl.DoCheckForChickenProximityOnEgg(myEgg);
			// Check for chicken proximity - Chicken steal
			if (collisionControl.chickenTarget == null) {
				// A target found by the egg check counts as a steal; only when none is found does
				// the general check run, and its catch plays the hang sound.
				collisionControl.DoCheckForChickenProximity(myEgg);
				isStealing = false;
			}
			
			// Ignore catch command if we are playing an animation or there are no target chickens close
			if (isActive || collisionControl.chickenTarget == null) return;
			
			// Catch current chicken
			currentChicken = collisionControl.chickenTarget.transform;
			// A chicken already caught or in flight is ignored below and the player stays free.
			var _chicken = currentChicken.GetComponent (typeof(GallinasChicken)) as GallinasChicken;
			
			// Let's check if the chicken is available
			if (!_chicken.getCaught && !_chicken.isFlying) {
				
				// Update action state
				StartAction();
				
				// Play a sound
				if (isStealing) {
					gamesState.sndManager.PlayRandomBox(gamesState.sndSteal, Camera.main.transform, 1, 1);
				} else {
					gamesState.sndManager.PlayRandomBox(gamesState.sfxHang, Camera.main.transform, 1, 1);
				}
				
				// Set chicken's owner
				_chicken.DoSetOwner(gameObject);
				// Update chicken status
				_chicken.getCaught = true;
				// Update player status
				carringChicken = true;
				// Catch chicken
				currentChicken = collisionControl.chickenTarget.transform;
				StartCoroutine(DoCatch(currentChicken.GetComponent( typeof(GallinasChicken)) as GallinasChicken));
			}
		}
	}
	
	// Push a nearby opponent
	public void Push()
	{
		// Ignore if it's stopped
		if (gameStop) return;
		// Ignore if we are playing an animation
		if(carringChicken || !controller.enableMoveController) return;
		// Update status - Perform action
		StartAction();
		
		StartCoroutine("DoPush");
	}
	
	// Get pushed by an opponent
	public void GetPushed(Transform pusher)
	{
		// Ignore if it's stopped
		if (gameStop) return;
		// Check if we're on the field
		if (!controller.enableMoveController) return;
		
		// Update state
		StartAction();
		StartCoroutine(ChangeMyFace());
		
		// Wiimote Rumble
		gamesState.playersCursors.DoWiimoteRumble(playerNumber, 0.3f);
		
		// For two unit vectors |a + b| exceeds √2 only when they are under 90° apart: same facing
		// gives 2, perpendicular √2, opposite 0.
		bool _hurtSide = false;
		// Detect if the push occured behind or ahead the player
		_hurtSide = (Vector3.Magnitude(transform.forward + pusher.forward) > Mathf.Sqrt(2.0f)) ? true : false;
		StartCoroutine("DoGetPushed", _hurtSide);
	}
	
	// Change player's expression to 'suffering'
	IEnumerator ChangeMyFace()
	{
		// Three rounds of 0.6 s, about 1.8 s in all, rumbling each round and ending on the smile.
		for(int step = 0; step < 3; step ++) {
			gamesState.playersCursors.DoWiimoteRumble(playerNumber, 0.5f);
			gamesState.faceChanger.ChangeExpressionTo((ChavoCharacters)gamesState.masterPlayersData[playerNumber].characterNumber, Expressions.Dolor);
			yield return new WaitForSeconds(0.6f);
			gamesState.faceChanger.ChangeExpressionTo((ChavoCharacters)gamesState.masterPlayersData[playerNumber].characterNumber, Expressions.Sonrisa);
		}
	}
	
	// Play the catch animation
	IEnumerator DoCatch(GallinasChicken chickenScript) 
	{
		// Play a hit animation - Animation name: Catch
		animationControl.CrossFade("Catch");
	
		// Wait until animation is done - Animation name: Catch
		float _animationLength = animationControl["Catch"].length;
		// After half the Catch length (0.5 s for a 1 s clip) the chicken starts following; moving
		// _lastTimeSampled 1000 s ahead stops this from firing again.
		float _lastTimeSampled = Time.time;
		while (true) {
			
			// Allow chickens (owned) to update their position
			if ((Time.time - _lastTimeSampled) > _animationLength * 0.5f) {
				chickenScript.updatePosition = true;
				// Run this only once
				_lastTimeSampled = Time.time + 1000;
			}
			// If the animation stops before its midpoint, updatePosition is never set here.
			if (!animationControl.isPlaying) break;
			yield return new WaitForSeconds(0);
		}
		
		// Play animation when there's no catch
		animationControl.CrossFade("IdleCarry");
		// Update controller manager to match the animation
		controller.runSequence = "Carry";
		controller.idleSequence = "IdleCarry";
		controller.runTopSpeed = catchSpeed;
		
		// Make chicken's parent transform reference this player's transform
		if (chickenScript.currentOwner == gameObject) {
			// Reached only while this player is still the owner; otherwise the catch is dropped
			// and movement freed.
			currentChicken.SendMessage("OnGettingCatch", gameObject, SendMessageOptions.DontRequireReceiver); // Update chicken position
			
			chickenOnHands = true;
		} else {
			// Free movement
			ActionFinish();
		}
	}
	
	// Play the throw animation
	IEnumerator DoThrow()
	{
		// Update controller manager to match the animation
		controller.runSequence = "Run";
		controller.idleSequence = "IdleWait";
		// Speeds reset even when no chicken is held; a held one targets myEgg from under
		// minDistanceToGoal, e.g. 4 units with a limit of 5, else null.
		controller.runTopSpeed = freeSpeed;
		
		// Throw the chicken to our egg, if we are close enough to it
		if(carringChicken && chickenOnHands) {
			((GallinasChicken)currentChicken.GetComponent(typeof(GallinasChicken))).target = Vector3.Distance(transform.position, myEgg.transform.position) < minDistanceToGoal ? myEgg : null;
			((GallinasChicken)currentChicken.GetComponent(typeof(GallinasChicken))).updatePosition = false;
			currentChicken.SendMessage("OnLost", true, SendMessageOptions.DontRequireReceiver);
			chickenOnHands = false;
		}
		
		yield return null;
		// Movement unlocks one frame after the throw.
		ActionFinish();
	}
	
	// Play the push animation
	IEnumerator DoPush() 
	{
		// Play a hit animation - Animation name: Hit
		animationControl.CrossFade("Hit");
		animationControl.CrossFadeQueued("IdleWait");
		
		// Look for players
		collisionControl.DoCheckForPlayerProximity();
		// The push is resolved as the Hit animation starts and reaches at most one player.
		if(collisionControl.playerTarget != null) {
			gamesState.sndManager.PlayRandomBox(gamesState.sndPush, Camera.main.transform, 1, 1);
			GallinasPlayer _playerToHurt = (GallinasPlayer)collisionControl.playerTarget.GetComponent (typeof(GallinasPlayer));
			_playerToHurt.GetPushed(transform);
		}
		
		// wait until animation is done - Animation name: Hit
		float _animationLength = animationControl["Hit"].length;
		float _lastTimeSampled = Time.time;
		// Movement stays locked for 80% of the Hit length, e.g. 0.8 s for a 1 s clip.
		while (Time.time - _lastTimeSampled < _animationLength * 0.8f) {
			yield return null;
		}
		
		// Finish animation - Animation name: Hit
		animationControl.CrossFade("IdleWait", 0.1f);
		
		// Update action state
		ActionFinish();
		
		yield return null;
	}
	
	// Play the hit animation
	IEnumerator DoGetPushed(bool side) 
	{
		// Play a hit animation - Animation name: Push
		animationControl.CrossFade("Push");
		animationControl.CrossFadeQueued("IdleWait");
		
		// Check for chicken
		if(carringChicken && chickenOnHands) {
			// Being pushed while holding a chicken drops it with no target.
			gamesState.commonHUD.DoShowIndividualGlow(playerNumber, false, true);
			gamesState.commonHUD.DoAnimateGlow(playerNumber);
			
			((GallinasChicken)currentChicken.GetComponent(typeof(GallinasChicken))).target = null;
			((GallinasChicken)currentChicken.GetComponent(typeof(GallinasChicken))).updatePosition = false;
			currentChicken.SendMessage("OnLost", false, SendMessageOptions.DontRequireReceiver);
			carringChicken = false;
			chickenOnHands = false;
		}
		
		// wait until animation is done - Animation name: Push
		float _animationLength = animationControl["Push"].length;
		float _lastTimeSampled = Time.time;
		// Movement unlocks after half the Push length.
		while (Time.time - _lastTimeSampled < _animationLength * 0.5f) {
			yield return null;
		}
		
		// Finish animation - Animation name: Push
		animationControl.CrossFade("IdleWait", 0.1f);
		
		// Update controller manager to match the animation
		controller.runSequence = "Run";
		controller.idleSequence = "IdleWait";
		controller.runTopSpeed = freeSpeed;
		
		ActionFinish();
	}
	
	// Stop the game
	public void Stop()
	{
		// Only blocks new Catch, Push and GetPushed calls; coroutines already running carry on.
		gameStop = true;
	}
}
