using UnityEngine;
using System.Collections;

/// <summary>
/// Porquiza pig controller class.
/// </summary>
public class PorquizaPigController : MonoBehaviour {
	
	/// <summary>
	/// The time that the catch routine lasts.
	/// </summary>
	public float catchTime;
	/// <summary>
	/// The freezed time that the catch routine lasts.
	/// </summary>
	public float catchFreezedTime;
	/// <summary>
	/// The time that the pig flies when it is thrown.
	/// </summary>
	public float throwTime;
	/// <summary>
	/// The throw distance.
	/// </summary>
	public float throwDistance;
	/// <summary>
	/// The dizzy time.
	/// </summary>
	public float dizzyTime;
	/// <summary>
	/// The speed of the pig.
	/// </summary>
	public float speed;
	/// <summary>
	/// The rotation treshold.
	/// </summary>
	private float rotationTreshold;
	/// <summary>
	/// The speed of the pig when it rotates.
	/// </summary>
	private float rotationSpeed;
	/// <summary>
	/// The level of pig anger.
	/// </summary>
	public float anger;
	/// <summary>
	/// The maximum anger.
	/// </summary>
	public float maxAnger;
	/// <summary>
	/// The increase in anger speed.
	/// </summary>
	private float angerSpeed;
	/// <summary>
	/// Pig's material
	/// </summary>
	private Material pigMaterial;
	/// <summary>
	/// The spanked time for the rutine that gives a spanking to the pig
	/// </summary>
	private float spankedTime;
	/// <summary>
	/// The player.
	/// </summary>
	private Transform player;
	/// <summary>
	/// The player attach point.
	/// </summary>
	private Transform playerAttachPoint;
	/// <summary>
	/// Use to control high speed collisions
	/// </summary>
	public bool crash;
	/// <summary>
	/// To control is the pig is caught or not.
	/// </summary>
	private bool caught;
	/// <summary>
	/// The in pen flag.
	/// </summary>
	private bool inPen;
	/// <summary>
	/// Is it caught?: Way of reading the caught status.
	/// </summary>
	[HideInInspector] public bool isCaught;
	/// <summary>
	/// The target position.
	/// </summary>
	private Vector3 target;
	/// <summary>
	/// The min target distance to change target position.
	/// </summary>
	private float minTargetDistance;
	/// <summary>
	/// The walk bounds.
	/// </summary>
	private Rect walkBounds;
	/// <summary>
	/// The normal color of the pig.
	/// </summary>
	private Color normalMaterialColor;
	/// <summary>
	/// The color the pig when the anger reaches more than a 80%
	/// </summary>
	private Color angryMaterialColor;
	/// <summary>
	/// The animation controller.
	/// </summary>
	private Animation animationController;
	/// <summary>
	/// The pigpen holder.
	/// </summary>
	private Transform pigpenHolder;
	/// <summary>
	/// The current pigpen.
	/// </summary>
	private PorquizaPigpenController currentPigpen;
	/// <summary>
	/// The initial Y at start.
	/// </summary>
	private float initialY;
	/// <summary>
	/// Is the play on rutine?
	/// </summary>
	private bool isActive;
	
	/// <summary>
	/// Initialize this instance.
	/// </summary>
	void Start () {
		// Target starts at the spawn point, so the first FixedUpdate picks a random wander target
		// when minTargetDistance is above zero.
		target = transform.position;
		pigMaterial = transform.Find ("Cerdo/COG Puerquito/Puerquito Pelvis").renderer.material;
		animationController = (Animation) gameObject.GetComponentInChildren(typeof(Animation));
		pigpenHolder = GameObject.Find("/Pigpens").transform;
		// Ground height used to pin the pig while it wanders, and as the landing height inside a
		// pen.
		initialY = transform.position.y;
	}
	
	/// <summary>
	/// Updates the pig.
	/// </summary>
	void Update () {
		if(player != null) {
			Vector3 handAttach = playerAttachPoint.position;
			handAttach.y = 0;
			// Places the pig in front of the player along its facing, at the distance from the
			// player to the hand point flattened to y = 0, and at the hand's height.
			Vector3 newPosition = player.position + player.forward * Vector3.Distance(handAttach, player.position);
			newPosition.y = playerAttachPoint.position.y;
			transform.position = newPosition;
			
			Vector3 rotation = player.rotation.eulerAngles;
			transform.rotation = Quaternion.Euler(rotation);
			
			// Anger only builds while carried; once it passes maxAnger the player is hit on every
			// frame until anger is reset.
			anger += angerSpeed * Time.deltaTime;
			if(anger > maxAnger) {
				((PorquizaPlayerActions) player.GetComponent(typeof(PorquizaPlayerActions))).DoGetHit( - transform.forward);
			}
		} else {
			// Anger is reset as soon as no player is carrying the pig.
			anger = 0;
		}
	}
	
	/// <summary>
	/// Fixeds the update.
	/// </summary>
	void FixedUpdate () {
		if(caught) {
			// While a coroutine is running it owns the animation, so the carry animations are not
			// forced over it.
			if(player && !isActive) {
				if(((MoveController) player.GetComponent(typeof(MoveController))).currentMovementType == MovementType.Idle) {
					animationController.Play("IdleCarry");
				} else {
					animationController.Play("Carry");
				}
			}
			
		} else {
			animationController.CrossFade("Run");
			if(Vector3.Distance(transform.position, target) < minTargetDistance) {
				// walkBounds is read as min/max pairs: x to width for x, y to height for z.
				target.x = Random.Range(walkBounds.x, walkBounds.width);
				target.z = Random.Range(walkBounds.y, walkBounds.height);
			}

			// Keeps the pig upright, allowing yaw only.
			transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);

			// Restores the ground height after a throw arc has changed y.
			if (transform.position.y != initialY)
			    transform.position = new Vector3(transform.position.x, initialY, transform.position.z);
			
			Vector3 targetDir = target - transform.position;
			targetDir.Normalize();
			float angle = Vector3.Angle(transform.forward, targetDir);
			if(angle > rotationTreshold) {
				// An angle under 90 degrees to the right vector means the target is on the right,
				// so yaw positively; the step is fixed per physics tick and converted to radians.
				if(Vector3.Angle(transform.right, targetDir) < 90) {
					transform.RotateAroundLocal(new Vector3(0,1,0),rotationSpeed * Mathf.Deg2Rad);
				} else {
					transform.RotateAroundLocal(new Vector3(0,1,0),-rotationSpeed * Mathf.Deg2Rad);
				}
			}
			transform.position += transform.forward * Time.deltaTime * speed;
		}
	}
	
	/// <summary>
	/// Raises the get caught event.
	/// </summary>
	/// <param name='target'>
	/// Target.
	/// </param>
	public void GetCaught(Transform target) {
		caught = true;
		// The Caught coroutine runs up to its first wait straight away, with caught already true.
		StartCoroutine("Caught", target);
		StartCoroutine("AngerBlink");
	}
	
	/// <summary>
	/// Gets the released.
	/// </summary>
	public void GetReleased() {
		caught = false;
		isCaught = false;
		player = null;
	}
	
	/// <summary>
	/// Dos the carried.
	/// </summary>
	public void DoCarried() {
		animationController.CrossFade("Carry");
	}
	
	/// <summary>
	/// Dos the carried wait.
	/// </summary>
	public void DoCarriedWait() {
		animationController.CrossFade("IdleCarry");
	}
	
	/// <summary>
	/// Dos the thrown.
	/// </summary>
	public void DoThrown() {
		// Clearing player stops the follow in Update, while caught stays true so FixedUpdate does
		// not resume wandering during the flight.
		player = null;
		StartCoroutine (Thrown ());
	}
	
	/// <summary>
	/// Gets the spanked.
	/// </summary>
	public void GetSpanked() {
		anger = 0;
		StartCoroutine ("Spanked");
	}
	
	/// <summary>
	/// Flags the in pen.
	/// </summary>
	public void FlagInPen() {
		inPen = true;
		// Caught is also set so the pig never wanders again, and AngerBlink ends because it
		// requires not being in a pen.
		caught = true;
	}
	
	/// <summary>
	/// Determines whether this instance is caught.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is caught; otherwise, <c>false</c>.
	/// </returns>
	public bool IsCaught()
	{
		// A pig in a pen always counts as caught.
		if (inPen)
			return true;

		return caught;
	}
	
	public bool IsInPen()
	{
		return inPen;
	}
	
	/// <summary>
	/// Gets the landing point.
	/// </summary>
	/// <returns>
	/// The landing point.
	/// </returns>
	private Vector3 GetLandingPoint() {
		Vector3 landingPoint = transform.position;
		// Default landing spot is throwDistance straight ahead.
		landingPoint += transform.forward * throwDistance;
		
		float penTreshold = 1f;
		
		for(short i = 0; i < pigpenHolder.childCount; i++) {
			Transform pigpen = pigpenHolder.GetChild(i);
			// The first pen in child order that is within throwDistance plus one unit, and inside
			// a 45 degree cone ahead, takes the pig.
			if(Vector3.Distance(pigpen.position, transform.position) < throwDistance + penTreshold && Vector3.Angle(transform.forward, pigpen.position - transform.position) < 45) {
				PorquizaPigpenController pigpenController = (PorquizaPigpenController) pigpen.GetComponent(typeof(PorquizaPigpenController));
				
				// Marks the pig as penned before it has flown, so IsCaught is true for the whole
				// flight.
				FlagInPen();
				
				Vector2 destinyOffset = Random.insideUnitCircle * penTreshold;
				
				// Lands within one unit of the pen centre, with initialY added to the pen's
				// height.
				landingPoint = pigpen.position + new Vector3(destinyOffset.x, initialY, destinyOffset.y);
				currentPigpen = pigpenController;
				break;
			}
		}
		
		if(!inPen) {
			if(landingPoint.x > walkBounds.width) {
				landingPoint.x = walkBounds.width;
			}
			
			if(landingPoint.x < walkBounds.x) {
				landingPoint.x = walkBounds.x;
			}
			
			if(landingPoint.z > walkBounds.y) {
				landingPoint.z = walkBounds.y;
			}
			
			if(landingPoint.z < walkBounds.height) {
				landingPoint.z = walkBounds.height;
			}
		}
		
		return landingPoint;
	}
	
	#region Coroutines
	
	/// <summary>
	/// Caught routine.
	/// </summary>
	/// <param name='target'>
	/// Target.
	/// </param>
	IEnumerator Caught(Transform target) {
		isActive = true;
		if(caught) {
			Vector3 direction = target.position;
			animationController.Play("Catch");
			yield return new WaitForSeconds(catchFreezedTime);
			// Faces the player's position taken at the catch, then turns half a turn so it faces
			// away.
			transform.LookAt(direction);
			transform.RotateAroundLocal(new Vector3(0,1,0),Mathf.PI);
			
			// Setting player starts the follow and the anger build-up in Update.
			this.player = target;
			
			playerAttachPoint = ((PorquizaPlayerShortcuts) target.GetComponentInChildren(typeof(PorquizaPlayerShortcuts))).handAttach;
			
			// catchTime is the total; the frozen part is already spent.
			yield return new WaitForSeconds(catchTime - catchFreezedTime);
			
			animationController.CrossFade("IdleCarry");
		} else {
			caught = false;
		}
		isActive = false;
	}
	
	/// <summary>
	/// Thrown routine.
	/// </summary>
	IEnumerator Thrown() {
		isActive = true;
		animationController.CrossFade("Fly");
		
		// Wind-up before the flight; the landing point uses the facing after this pause.
		yield return new WaitForSeconds(0.3f);
		
		float startTime = Time.time;
		Vector3 beginPoint = transform.position;
		Vector3 endPoint = GetLandingPoint();
		
		Vector3 fwdDirection = (endPoint - beginPoint).normalized;
		float distanceToPoint = Vector3.Distance(beginPoint, endPoint);
		float p;
		Vector3 newPos;
		
		do{
			yield return new WaitForEndOfFrame();
			
			p = (Time.time - startTime) / throwTime;
			
			if(p >= 1)
				break;
			
			newPos = beginPoint + fwdDirection * p * distanceToPoint;
			
			// Height is absolute: a sine arc peaking at 2 when p = 0.5, for example about 1.41 at
			// p = 0.25.
			newPos.y = Mathf.Sin(p * Mathf.PI) * 2;
			transform.position = newPos;
		}  while (true);
		
		// Only a pen landing scores.
		if(inPen)
			currentPigpen.OnPigEnter();
		
		
		animationController.Play("Dizzy");
		yield return new WaitForSeconds(dizzyTime);
		
		// Outside a pen the pig is free again after the dizzy spell; inside it stays caught and
		// dances.
		if(!inPen) {
			caught = false;
			isCaught = false;
		} else {
			animationController.CrossFade("Dance");
		}
		
		isActive = false;
	}
	
	/// <summary>
	/// Angers the blink.
	/// </summary>
	/// <returns>
	/// The blink.
	/// </returns>
	IEnumerator AngerBlink() {
		float lastTime = Time.time;
		float blinkTime = 0.1f;
		bool blinking = false;
		
		// Blinking stops, and the colour is restored, once the pig is released or penned.
		while((caught && !inPen)) {
			if(blinking && Time.time - lastTime > blinkTime){
				pigMaterial.color = normalMaterialColor;
				lastTime = Time.time;
				blinking = false;
			} else {
				if(!blinking && anger > maxAnger / 2f) {
					// Blinks start above half of maxAnger and speed up: at 60% the wait is 1 -
					// 0.75 = 0.25 s, and from 80% up it is zero or less, so a blink follows each
					// 0.1 s reset.
					float calculatedBlinkTime = 1 - (anger / maxAnger) / 0.8f;
					if(calculatedBlinkTime < Time.time - lastTime) {
						pigMaterial.color = angryMaterialColor;
						lastTime = Time.time;
						blinking = true;
						if (player)
							((PorquizaPlayerActions) player.GetComponent(typeof(PorquizaPlayerActions))).DoGetPigAngerFeedback();
					}
				}
			}
			
			yield return new WaitForEndOfFrame();
		}
		
		pigMaterial.color = normalMaterialColor;
		
	}
	
	/// <summary>
	/// Spanked routine.
	/// </summary>
	/// <returns>
	/// Coroutine.
	/// </returns>
	IEnumerator Spanked() {
		isActive = true;
		animationController.Play("Spank");
		yield return new WaitForSeconds(spankedTime);
		animationController.Play("IdleCarry");
		isActive = false;
	}
	#endregion
}
