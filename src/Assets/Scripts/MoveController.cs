using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class MoveController : MonoBehaviour
{
		//if false this gameObject jump to the next waypoint and turn towards at his speed or else turn directly 
		public bool considerY;
		public float gravity = 20.0f; // A downward force that limits the jumHeight

		public float elapsedTime; // Time taking by the intervals of movement
		//movement rect orientation
		public Vector3 currentDirection;//p1==-1,0;p2==1,0
		//Type of movement
		public MovementType currentMovementType; //Rotate,Hide,Stop,Move
		private MovementType previousMovementType; // This variable is to keep the current action or to do a rollback

		//Turn
		public float turnTopSpeed; // set the movement speed that control the change from movement to changeDirection
		private float currentSpeed; // Current speed that control the direction change
		private float previousSpeed;

		//Movement
		public float walkTopSpeed; //walk speed
		public float runTopSpeed; //run speed   
		public float otherTopSpeed; // special speed for special actions
		private float previousTopSpeed;//variable necessary for rollback

		//Target
		public Vector3 targetPoint;//Specific Target Point
		public Vector3 targetDirection;//Gameobject is controlled based on a specific direction
		public GameObject targetGameObject; // Follow a desired Gameobject
		public float distanceMax;//distance to take in mind the limit of the circle to control the movement and aplicate rollback
		//abstract reference
		public string currentSequenceName;//Keep the current animation
		public string animationStopName;//special animation for stop sequence
		public TargetMode targetMode;//Mode of expected Target, possibilities --> point, direction and gameObject
		private Vector3 target;//abstract target
		private TargetMode previousTargetMode;//variable necessary for rollback

		//Standar animation Sequences
		public string idleSequence;
		public string walkSequence;
		public string runSequence;
		public string otherSequence;//Special animation
		private string previousSequence;//variable necessary for rollback
		public float timeOtherSequence;//time for special animations

		private CharacterController controller;
		private Animation myAnimation;
		public bool enableMoveController;

		//Getters and setters
		public float DistanceMax {
				get{ return distanceMax; }
				set{ distanceMax = value; }
		}
	
		public 	TargetMode TargetMode {
				get{ return targetMode; }
				set{ targetMode = value; }
		}
		
		public Vector3 TargetPoint {
				get{ return targetPoint; }
				set{ targetPoint = value; }
		}

		public Vector3 TargetDirection {
				get{ return targetDirection; }
				set{ targetDirection = value; }
		}

		public GameObject TargetGameObject {
				get{ return targetGameObject; }
				set{ targetGameObject = value; }
		}

		public bool EnableMoveController {
				get{ return enableMoveController; }
				set{ enableMoveController = value; }
		}
		public bool thirdPerson = true;
	
		//function to initialized matters
		void Start ()
		{
		//getting components
				controller = gameObject.GetComponent (typeof(CharacterController))as CharacterController;     
		myAnimation = gameObject.GetComponentInChildren (typeof(Animation))as Animation;
		} 
	
	//Current speed of the movement
		public float speed {
				get{ return currentSpeed; }
		}

	//Move towards the target point or along the target direction at the speed of the current movement, playing its sequence
		void FixedUpdate ()
		{
				// Nothing moves while disabled or without a CharacterController.
				if (!enableMoveController || controller == null) {
						return;
				}
				// The Other action ends once Time.time passes elapsedTime, restoring the movement
				// type and target mode saved by OnTriggerEnter.
				if (currentMovementType == MovementType.Other && Time.time > elapsedTime) {
						currentMovementType = previousMovementType;
						targetMode = previousTargetMode;
				}
				Vector3 move = Vector3.zero;
				if (targetMode == TargetMode.TargetPoint) {
						move = targetPoint - transform.position;
				} else if (targetMode == TargetMode.TargetDirection) {
						move = targetDirection;
				}
				if (!considerY) {
						move.y = 0;
				}
				// Only Running and Other give a speed; every other movement type gives zero and
				// falls into the idle branch below.
				currentSpeed = currentMovementType == MovementType.Running ? runTopSpeed : currentMovementType == MovementType.Other ? otherTopSpeed : 0;
				// The stop animation is used only when its name is not empty; otherwise Stop plays
				// the idle sequence.
				string sequence = currentMovementType == MovementType.Running ? runSequence : currentMovementType == MovementType.Other ? otherSequence : currentMovementType == MovementType.Stop && animationStopName != "" ? animationStopName : idleSequence;
				// Closer than 0.01 units or at zero speed the object idles and gets no horizontal
				// move.
				if (move.magnitude < 0.01f || currentSpeed == 0) {
						currentSpeed = 0;
						sequence = idleSequence;
						move = Vector3.zero;
				} else {
						float step = currentSpeed * Time.fixedDeltaTime;
						// In TargetPoint mode the last step is cut to the remaining distance so
						// the target is not overshot: runTopSpeed 5 and fixedDeltaTime 0.02 give a
						// step of 0.1, but with 0.04 left the move is 0.04.
						move = (targetMode == TargetMode.TargetPoint && move.magnitude < step) ? move : move.normalized * step;
						// Facing is changed only with a horizontal component, so a purely vertical
						// move keeps the current facing.
						if (move.x != 0 || move.z != 0) {
								transform.forward = new Vector3 (move.x, 0, move.z);
						}
				}
				if (!considerY) {
						// Gravity is applied as a displacement per step, also when idle, so the
						// controller keeps being pushed down: 20 * 0.02 * 0.02 = 0.008 units each
						// step.
						move.y -= gravity * Time.fixedDeltaTime * Time.fixedDeltaTime;
				}
				controller.Move (move);
				// CrossFade only on a change of sequence, so a playing animation is not restarted
				// every step.
				if (myAnimation && sequence != "" && sequence != currentSequenceName) {
						currentSequenceName = sequence;
						myAnimation.CrossFade (sequence);
				}
		}

	//Change the sequence to otherSequence
		void OnTriggerEnter (Collider otherCollider)
		{
				if (otherSequence != "") {
						previousTargetMode = TargetMode;
						previousMovementType = currentMovementType;
						currentMovementType = MovementType.Other;
						// elapsedTime holds the absolute end time of the Other action.
						elapsedTime = Time.time + timeOtherSequence;
				}
		}

		//Rotate the player based on the current direction
		void Rotate ()
		{
				// Only an exact x of -1 or 1 turns the object; any other value leaves it as it is.
				if (currentDirection.x == -1) {
						if (transform.rotation.eulerAngles.y > 270 || transform.rotation.eulerAngles.y < 90) {
								transform.Rotate (new Vector3(0, -20 * Time.fixedDeltaTime, 0), Space.World);
								transform.forward = Vector3.RotateTowards (transform.forward, Vector3.left, 20 * Time.fixedDeltaTime, 0);
						} else if (transform.rotation.eulerAngles.y <= 91) {
								transform.Rotate (new Vector3(0, -20 * Time.fixedDeltaTime, 0), Space.World);
								transform.forward = Vector3.RotateTowards (transform.forward, Vector3.back, -20 * Time.fixedDeltaTime, 0);
						} else {
								transform.Rotate (new Vector3(0, 20 * Time.fixedDeltaTime, 0), Space.World);
								transform.forward = Vector3.RotateTowards (transform.forward, Vector3.right, 20 * Time.fixedDeltaTime, 0);
						}
				} else if (currentDirection.x == 1) {
						if (transform.rotation.eulerAngles.y <= 90) {
								transform.Rotate (new Vector3(0, 20 * Time.fixedDeltaTime, 0), Space.World);
								transform.forward = Vector3.RotateTowards (transform.forward, Vector3.right, 20 * Time.fixedDeltaTime, 0);
						} else if (transform.rotation.eulerAngles.y >= 269) {
								transform.Rotate (new Vector3(0, 20 * Time.fixedDeltaTime, 0), Space.World);
								transform.forward = Vector3.RotateTowards (transform.forward, Vector3.forward, 20 * Time.fixedDeltaTime, 0);
						} else {
								transform.Rotate (new Vector3(0, -20 * Time.fixedDeltaTime, 0), Space.World);
								transform.forward = Vector3.RotateTowards (transform.forward, Vector3.left, 20 * Time.fixedDeltaTime, 0);
						}
				}
		}


}
