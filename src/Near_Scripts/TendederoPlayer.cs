/*
 * Drives one thrower on the clothesline: MoveTo walks it sideways and ThrowEgg starts a throw,
 * while AddScore and Rumble flash its HUD slot. ThrowEgg picks a throw animation from the last
 * movement direction, spawns an egg in the chosen hand and schedules DoShoot for when the clip
 * ends; DoShoot launches the egg and starts the cooldown. The Animation and hand references are
 * found lazily in Update, so MoveTo and ThrowEgg depend on at least one Update having run.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(CharacterController))]
public class TendederoPlayer : MonoBehaviour
{
	public enum ThrowForce
	{
		Low    = 100,
		Normal = 101,
		High   = 102
	}
	
	public enum Direction
	{
		Right   = 100,
		Nothing = 101,
		Left    = 102
	}
	//Egg
	public TendederoEgg eggPrefab;
	//Number for easy find in hierarchy
	public int playerNumber;
	/// <summary>
	/// Rank from 1 upward, written by TendederoManager.SortPlaces at the end of a round.
	/// </summary>
	public int playerPosition;
	public int score;
	[HideInInspector]
	public float movementSpeed = 0.01f;
	[HideInInspector]
	public float mass = 1;
	[HideInInspector]
	public float lowForce = 9.5f;
	[HideInInspector]
	public float normalForce = 11.0f;
	[HideInInspector]
	public float highForce = 12.5f;
	[HideInInspector]
	public float rightEdge = 4.8f;
	[HideInInspector]
	public float leftEdge = -4.8f;
	[HideInInspector]
	public float timeDelay = 1.0f;
	[HideInInspector]
	public TendederoManager manager;
	private TendederoAudioContainer audioContainer;
	
	public Transform playerPointPosition;
	
	[HideInInspector] 
	public Transform hand;
	private float timeSleep;
	private Animation myAnimation;
	/// <summary>
	/// Set by ThrowEgg and cleared by DoShoot, so only one throw is in flight at a time.
	/// </summary>
	private bool isThrowing;
	private bool walkingLeft;
	private bool walkingRight;
	/// <summary>
	/// Subtracted from the clip length when scheduling DoShoot; nothing in this class assigns it.
	/// </summary>
	private float timeOffset;
	private Direction currentDirection;
	
	private TendederoHandReference handReference;
	
	private TendederoEgg currentEgg;

	private void Start()
	{
		this.audioContainer = FindObjectOfType(typeof(TendederoAudioContainer)) as TendederoAudioContainer;
		this.manager = FindObjectOfType(typeof(TendederoManager)) as TendederoManager;
		this.currentDirection = Direction.Nothing;

	}

	
	private void Update()
	{
		// The character model is spawned as a child by TendederoManager, so the Animation is
		// fetched here on the first frame it exists. The upper-body throw copies are restricted to
		// the spine and its children, so they can play over a walk cycle.
		if (!this.myAnimation)
		{
			this.myAnimation = GetComponentInChildren(typeof(Animation)) as Animation;
			this.handReference = GetComponentInChildren(typeof(TendederoHandReference)) as TendederoHandReference;
		
			this.myAnimation["WalkingLeft"].layer = -1;
			this.myAnimation["WalkingRight"].layer = -1;
			this.myAnimation["Idle"].layer = -1;
			
			this.myAnimation.AddClip(this.myAnimation["ThrowLeft"].clip, "ThrowUpperBodyLeft");
			this.myAnimation["ThrowUpperBodyLeft"].AddMixingTransform(this.handReference.GetSpine());
			
			this.myAnimation["ThrowUpperBodyLeft"].wrapMode = WrapMode.Once;
			this.myAnimation.AddClip(this.myAnimation["ThrowRight"].clip, "ThrowUpperBodyRight");
			this.myAnimation["ThrowUpperBodyRight"].AddMixingTransform(this.handReference.GetSpine());
			
			this.myAnimation["ThrowUpperBodyRight"].wrapMode = WrapMode.Once;
		}
		
		// At the end of the round any walk is stopped so the player stands idle.
		if(manager.state == TendederoManager.State.Finish)
		{
			if(walkingLeft || walkingRight)
			{
				if(walkingLeft)
				{
					this.myAnimation.Stop("WalkingLeft");
				}
				else if(walkingRight)
				{
					this.myAnimation.Stop("WalkingRight");
				}
				walkingLeft = false;
				walkingRight = false;
			}
			
			this.myAnimation.Play("Idle");
			this.myAnimation["Idle"].wrapMode = WrapMode.Loop;
		}
		
		if (!walkingLeft && !walkingRight)
		{
			this.myAnimation.Play("Idle");
			this.myAnimation["Idle"].wrapMode = WrapMode.Loop;
		}

	}
	
	/// <summary>
	/// Lanza el huevo.
	/// </summary>
	/// <param name="force">Indica el poder de tiro.</param>
	public void ThrowEgg(ThrowForce force)
	{
		// The cooldown counts from the last DoShoot, and throws are accepted only while the
		// manager is Running.
		if(Time.time - timeSleep > this.timeDelay && manager.state == TendederoManager.State.Running && !this.isThrowing)
		{
			isThrowing = true;
			switch(currentDirection)
			{
				case Direction.Left:
					// While walking, the upper-body copy is used so the legs keep walking.
					if(this.myAnimation.IsPlaying("WalkingLeft"))
					{
						this.myAnimation.Play("ThrowUpperBodyLeft");
						this.myAnimation["ThrowUpperBodyLeft"].wrapMode = WrapMode.Once;
						Invoke("DoShoot",this.myAnimation["ThrowUpperBodyLeft"].length - timeOffset);
					}
					else
					{
						this.myAnimation.Play("ThrowLeft");
						this.myAnimation["ThrowLeft"].wrapMode = WrapMode.Once;
						Invoke("DoShoot",this.myAnimation["ThrowLeft"].length - timeOffset);
					}
					this.hand = this.handReference.GetLeftHand();
				break;
				
				case Direction.Right:
					if(this.myAnimation.IsPlaying("WalkingRight"))
					{
						this.myAnimation.Play("ThrowUpperBodyRight");
						this.myAnimation["ThrowUpperBodyRight"].wrapMode = WrapMode.Once;
						Invoke("DoShoot",this.myAnimation["ThrowUpperBodyRight"].length - timeOffset);
					}
					else
					{
						this.myAnimation.Play("ThrowRight");
						this.myAnimation["ThrowRight"].wrapMode = WrapMode.Once;
						Invoke("DoShoot",this.myAnimation["ThrowRight"].length - timeOffset);
					}
					this.hand = this.handReference.GetRightHand();
				break;
				
				case Direction.Nothing:
					// Random.Range on ints excludes the upper bound, giving 1 to 8, so each hand
					// is picked half the time.
					if(UnityEngine.Random.Range(1,9)%2 == 0)
					{
						this.myAnimation.Play("ThrowRight");
						this.myAnimation["ThrowRight"].wrapMode = WrapMode.Once;
						Invoke("DoShoot",this.myAnimation["ThrowRight"].length - timeOffset);
						this.hand = this.handReference.GetRightHand();

					}
					else
					{
						this.myAnimation.Play("ThrowLeft");
						this.myAnimation["ThrowLeft"].wrapMode = WrapMode.Once;
						Invoke("DoShoot",this.myAnimation["ThrowLeft"].length - timeOffset);
						this.hand = this.handReference.GetLeftHand();
					}
				break;
			}
			
			
			// Maps the requested strength to lowForce, normalForce or highForce (9.5, 11 or 12.5
			// by default), which is stored on the egg.
			float shootForce = 0f;
			ThrowForce state = force;
			switch (state)
			{
				case ThrowForce.Low:
				shootForce = this.lowForce;
				break;
				case ThrowForce.Normal:
				shootForce = this.normalForce;
				break;
				case ThrowForce.High:
				shootForce = this.highForce;
				break;
			}
			this.currentEgg = Instantiate(this.eggPrefab,hand.position,Quaternion.identity) as TendederoEgg;
			// Parenting to the hand keeps the egg following the throw animation until DoShoot
			// launches it.
			this.currentEgg.transform.parent = hand.transform;
			this.currentEgg.rigidbody.mass = this.mass;
			this.currentEgg.force = shootForce;
			this.currentEgg.player = this;
			this.currentEgg.SetEggColor();
						
		}
		

	}

	public void DoShoot()
	{
		// The launch position comes from a child named BulletPoint, not from the hand.
		Vector3 bulletStartPosition = transform.FindChild("BulletPoint").position;

		this.currentEgg.LaunchEgg(bulletStartPosition);
		timeSleep = Time.time;
		this.isThrowing = false;
				
		this.audioContainer.PlayHandWooshSound(this.transform);
	}
		
	
	/// <summary>
	/// Suma puntos al score.
	/// </summary>
	/// <param name="points">puntos a sumar.</param>
	public void AddScore(int points)
	{
		CommonHUD hud = (CommonHUD)FindObjectOfType(typeof(CommonHUD));
		// playerNumber is 1-based while HUD slots are 0-based. The glow shows in any state, but
		// points count only while Running.
		hud.DoShowIndividualGlow(playerNumber - 1, true, false);
		hud.DoAnimateGlow(playerNumber - 1);
		if(manager.state == TendederoManager.State.Running)
		{
			score += points;
			
		}
	}
	
	public void Rumble()
	{
		CommonHUD hud = (CommonHUD)FindObjectOfType(typeof(CommonHUD));
		hud.DoShowIndividualGlow(playerNumber - 1, false, true);
		hud.DoAnimateGlow(playerNumber - 1);

		// Only human-controlled players get controller rumble.
		if(GetComponent(typeof(TendederoHumanPlayer)))
		{
			CommonRemoteControl wii = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
			wii.DoWiimoteRumble(playerNumber - 1, 0.5f);
		}
	}
		
	/// <summary>
	/// Mueve el jugador hacia la derecha o hacia la izquierda.
	/// </summary>
	/// <param name="velocity">Velocidad de movimiento.</param>
	public void MoveTo(int direction, float velocity)
	{
		// direction is -1, 0 or 1; walk animations restart only when the direction changes.
		switch(direction)
		{
		case -1:
			currentDirection = Direction.Left;
			if(!walkingLeft)
			{
				this.myAnimation.Stop("Idle");
				walkingLeft = true;
				walkingRight = false;
				
				this.myAnimation.Play("WalkingLeft");
				this.myAnimation["WalkingLeft"].wrapMode = WrapMode.Loop;
			}
			break;
			
		case 0:
			currentDirection = Direction.Nothing;
			if(walkingLeft)
			{
				this.myAnimation.Stop("WalkingLeft");
			}
			else if(walkingRight)
			{
				this.myAnimation.Stop("WalkingRight");
			}
			walkingLeft = false;
			walkingRight = false;
			break;
									  
		case 1:
			currentDirection = Direction.Right;
			if(!walkingRight)
			{
				
				this.myAnimation.Stop("Idle");
				walkingLeft = false;
				walkingRight = true;
				
				this.myAnimation.Play("WalkingRight");
				this.myAnimation["WalkingRight"].wrapMode = WrapMode.Loop;
			}
			break;
		}
		
		// Displacement is direction times velocity per second: velocity 2 moving left over a 0.02
		// s frame shifts -0.04 units along local x. Other direction values skip the switch but
		// still move.
		transform.Translate(Vector3.right * direction * Time.deltaTime * (1f*velocity));
		
	}
}
