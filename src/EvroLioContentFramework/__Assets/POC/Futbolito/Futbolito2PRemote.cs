/*
 * Drives a table-football minigame: the ball's kick and steering physics, two shadow effects, edge
 * braking for the rods, a CPU opponent and the intro camera. Most of these components look up the
 * scene's FutbolitoGameState with FindObjectOfType and share it. The ball sets needANewBall when
 * it drops out of play. The ball shadow and the CPU read currentBall from that state. The camera
 * moves the state to Intro once its fly-in ends. The CPU polls the ball position and drives its
 * own FutbolitoPlayer and a partner through their movement and shot calls, while the ball reads a
 * player's curForce and power-shot status on contact to pick the kick it receives.
 */
using System.Collections;
using System;
using System.Collections.Generic;
public class FutbolitoBall : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Serves twice: as the speed above which a power shot adds only a z push, and as the scale on
	/// soft-kick velocity changes.
	/// </summary>
	private System.Single hitMultiplier = 10f;
	private System.Single fwdForceMutiplier = 10f;
	private System.Single sideForceMutiplier = 5f;
	private System.Single minimunVelocity = 1f;
	/// <summary>
	/// Divides the re-centering push, so a ball 3 units off centre in x gets an acceleration of 10
	/// * 3 / 6 = 5.
	/// </summary>
	private System.Single maxDistanceFromCenter = 6f;
	/// <summary>
	/// Inside this distance of tableCenter a stalled ball is pushed straight along +z instead of
	/// toward the centre.
	/// </summary>
	public System.Single centerTreshold = 0.1f;
	private System.Single maxVelocity = 20f;
	private System.Single gameplayYLevel = 2f;
	public UnityEngine.AudioClip[] hardKickSounds;
	public UnityEngine.AudioClip[] wallSounds;
	public UnityEngine.AudioClip[] softKickSounds;
	public UnityEngine.AudioClip spkSnd;
	private System.Single force;
	private System.Single direction;
	private System.Boolean blocked;
	[UnityEngine.HideInInspector]
	public System.Boolean killMyself;
	/// <summary>
	/// Compared against transform.localPosition, so it is in the parent's space, not world space.
	/// </summary>
	public UnityEngine.Vector3 tableCenter;
	private FutbolitoGameState gameState;
	private AudioManager sndManager;
	private CommonRemoteControl remoteControl;
	/// <summary>
	/// Caches the first instance of each manager found in the scene.
	/// </summary>
	private void Awake ()
	{
		this.remoteControl = (CommonRemoteControl)UnityEngine.Object.FindObjectOfType(typeof(CommonRemoteControl));
		this.sndManager = (AudioManager)UnityEngine.Object.FindObjectOfType(typeof(AudioManager));
		this.gameState = (FutbolitoGameState)UnityEngine.Object.FindObjectOfType(typeof(FutbolitoGameState));
	}
	private void Start ()
	{
		// Opening kick. Mass 1 gives a z force of 1 * -5000 / 10 = -500. The integer Random.Range
		// gives an x force from -500 to 499.
		this.force = -5000f;
		this.direction = UnityEngine.Random.Range(-500, 500);
		((UnityEngine.Component)this).rigidbody.AddForce(this.direction, 0f, ((UnityEngine.Component)this).rigidbody.mass * this.force / 10f);
	}
	private void Update ()
	{
		// Falling below gameplayYLevel marks the ball for removal and asks the game state for a
		// replacement.
		if (((UnityEngine.Component)this).transform.position.y < this.gameplayYLevel)
		{
			this.killMyself = true;
			this.gameState.needANewBall = true;
		}

		// Destroy takes effect at the end of the frame, so the rest of this Update still runs on
		// the doomed ball.
		if (this.killMyself)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)((UnityEngine.Component)this).gameObject);
		}

		// Keeps a nearly stopped ball moving so play cannot stall.
		if (((UnityEngine.Component)this).rigidbody.velocity.magnitude < this.minimunVelocity)
		{
			UnityEngine.Vector3 localPos = ((UnityEngine.Component)this).transform.localPosition;
			if (UnityEngine.Vector3.Distance(localPos, this.tableCenter) > this.centerTreshold)
			{
				UnityEngine.Vector3 direction = this.tableCenter - localPos;
				// Only the x offset scales the push. A ball sitting on the centre's x but away in
				// z gets zero force from this branch until it is within centerTreshold.
				System.Single distance = UnityEngine.Mathf.Abs(this.tableCenter.x - localPos.x);
				direction.Normalize();
				((UnityEngine.Component)this).rigidbody.AddForce(direction * (10f * distance / this.maxDistanceFromCenter), UnityEngine.ForceMode.Acceleration);
			}
			else
			{
				// A ball stalled at the centre gets a fixed acceleration of 100 toward +z.
				UnityEngine.Vector3 direction = new UnityEngine.Vector3(0f, 0f, 1f);
				((UnityEngine.Component)this).rigidbody.AddForce(direction * 100f, UnityEngine.ForceMode.Acceleration);
			}
		}

		// Soft speed cap. At speed 30 the excess is 10, so the added acceleration is -v * 10 / 20,
		// which is half the velocity in the opposite direction.
		if (((UnityEngine.Component)this).rigidbody.velocity.magnitude > this.maxVelocity)
		{
			System.Single Multiplier = ((UnityEngine.Component)this).rigidbody.velocity.magnitude - this.maxVelocity;
			UnityEngine.Vector3 antiforce = - 1f * (((UnityEngine.Component)this).rigidbody.velocity * Multiplier) / this.maxVelocity;
			((UnityEngine.Component)this).rigidbody.AddForce(antiforce, UnityEngine.ForceMode.Acceleration);
		}

	}
	private void OnCollisionEnter ( UnityEngine.Collision collider )
	{
		// The wall sound plays before, and apart from, any kick handling on the same contact.
		if (collider.gameObject.CompareTag("Edge"))
		{
			this.sndManager.PlayRandomBox(this.wallSounds, ((UnityEngine.Component)UnityEngine.Camera.main).transform, 1f, 1f, true, false);
		}

		if (!this.blocked)
		{
			UnityEngine.Collider player = null;
			UnityEngine.Vector3 colpoint = UnityEngine.Vector3.zero;
			UnityEngine.ContactPoint[] contacts = collider.contacts;
			{
				System.Int32 length = contacts.Length;
				// Keeps the last contact whose other collider is tagged "Collider", so with
				// several figure contacts the later one wins.
				for (System.Int32 i = 0; i < length; i++)
				{
					UnityEngine.ContactPoint cp = contacts[i];
					if (((UnityEngine.Component)cp.otherCollider).gameObject.CompareTag("Collider"))
					{
						player = cp.otherCollider;
						colpoint = cp.point;
					}
				}
			}
			// A kick applies only when the touched collider's parent carries a FutbolitoPlayer.
			if (player != null && ((UnityEngine.Component)player).gameObject.transform.parent.GetComponent(typeof(FutbolitoPlayer)))
			{
				FutbolitoPlayer playerScript = (FutbolitoPlayer)((UnityEngine.Component)((UnityEngine.Component)player.transform.parent).GetComponent(typeof(FutbolitoPlayer)));
				// Caps the player's force at 2 so soft kicks add at most 2 * hitMultiplier = 20
				// per axis.
				System.Single curForce = !(playerScript.curForce > 2f) ? playerScript.curForce : 2f;
				UnityEngine.Vector3 moveDirection;
				// Points from the contact point toward the ball's centre, away from the figure.
				moveDirection = new UnityEngine.Vector3(((UnityEngine.Component)this).transform.position.x - colpoint.x, ((UnityEngine.Component)this).transform.position.y - colpoint.y, ((UnityEngine.Component)this).transform.position.z - colpoint.z);
				// For an almost still ball the direction flips and the force becomes the ball's
				// own tiny speed. A speed of 0.03 still passes the soft-kick check at 0.01, but
				// 0.005 does not.
				if (((UnityEngine.Component)this).rigidbody.velocity.magnitude < 0.05f)
				{
					moveDirection = moveDirection * -1f;
					curForce = ((UnityEngine.Component)this).rigidbody.velocity.magnitude;
				}

				moveDirection.Normalize();
				// Overwrites z after normalising, so the vector is no longer unit length. A ball
				// on the positive-z half is sent toward negative z, and the other way round.
				if (((UnityEngine.Component)this).transform.position.z > 0f)
				{
					moveDirection.z = -0.5f;
				}
				else
				{
					moveDirection.z = 0.5f;
				}

				if (playerScript.IsPowerShooting())
				{
					this.remoteControl.DoMinWiimoteRumble(playerScript.playerNumber);
					this.sndManager.PlayRandomBox(this.hardKickSounds, ((UnityEngine.Component)UnityEngine.Camera.main).transform, 1f, 1f, true, false);
					// A fast ball only gets a z velocity change of ±0.5 * 10 = ±5. A slower one
					// gets ±10 in x, with the sign from the player's side, plus ±2.5 in z.
					if (((UnityEngine.Component)this).rigidbody.velocity.magnitude > this.hitMultiplier)
					{
						UnityEngine.Rigidbody rb = (UnityEngine.Rigidbody)this.GetComponent(typeof(UnityEngine.Rigidbody));
						UnityEngine.Vector3 ptF = new UnityEngine.Vector3(0f, 0f, moveDirection.z * this.hitMultiplier);
						rb.AddForce(ptF, UnityEngine.ForceMode.VelocityChange);
					}
					else
					{
						UnityEngine.Rigidbody rb = (UnityEngine.Rigidbody)this.GetComponent(typeof(UnityEngine.Rigidbody));
						UnityEngine.Vector3 ptF = new UnityEngine.Vector3((!playerScript.side ? 1 : -1) * this.fwdForceMutiplier, 0f, moveDirection.z * this.sideForceMutiplier);
						rb.AddForce(ptF, UnityEngine.ForceMode.VelocityChange);
					}

				}
				else
				{
					// Soft kick. With curForce 1 and moveDirection.x 0.8, the velocity change is 8
					// in x and ±5 in z.
					if (curForce > 0.01f)
					{
						this.sndManager.PlayRandomBox(this.softKickSounds, ((UnityEngine.Component)UnityEngine.Camera.main).transform, 1f, 1f, true, false);
						UnityEngine.Rigidbody rb = (UnityEngine.Rigidbody)this.GetComponent(typeof(UnityEngine.Rigidbody));
						UnityEngine.Vector3 ptF = new UnityEngine.Vector3(moveDirection.x * curForce * this.hitMultiplier, 0f, moveDirection.z * curForce * this.hitMultiplier);
						rb.AddForce(ptF, UnityEngine.ForceMode.VelocityChange);
					}
				}

			}

			// Each collision that passes the blocked check starts a coroutine that sets blocked
			// back to false after 0.1 s.
			this.StartCoroutine(this.DoUnlockMe());
		}

	}

	private System.Collections.IEnumerator DoUnlockMe ()
	{
		yield return new UnityEngine.WaitForSeconds(0.1f);
		this.blocked = false;
	}

}
/// <summary>
/// Keeps a shadow at fixed height yPos under the current ball, growing as the ball nears that
/// height and vanishing at a distance of 1 or more.
/// </summary>
public class FutbolitoBallShadow : UnityEngine.MonoBehaviour
{
	public UnityEngine.Vector3 hidePoint;
	public System.Single yPos = 2.73f;
	public UnityEngine.Vector3 initialScale = UnityEngine.Vector3.zero;
	private FutbolitoGameState gameState;
	private System.Single maxScale = 1f;
	private System.Single distanceToHide = 1f;
	private UnityEngine.Vector3 newPos = UnityEngine.Vector3.zero;
	private void Start ()
	{
		this.initialScale = ((UnityEngine.Component)this).transform.localScale;
		this.gameState = (FutbolitoGameState)UnityEngine.Object.FindObjectOfType(typeof(FutbolitoGameState));
	}
	private void Update ()
	{
		// With no current ball the shadow sits at hidePoint at full maxScale.
		this.newPos = this.hidePoint;
		System.Single scale = this.maxScale;
		if (this.gameState.currentBall)
		{
			this.newPos = ((UnityEngine.Component)this.gameState.currentBall).transform.position;
			System.Single distance = UnityEngine.Mathf.Abs(this.newPos.y - this.yPos);
			if (distance < this.distanceToHide)
			{
				// Linear fade. A ball 0.25 above yPos gives (1 - 0.25) * (1 / 1) = 0.75.
				scale = (this.distanceToHide - distance) * (this.maxScale / this.distanceToHide);
			}
			else
			{
				scale = 0f;
			}
			
		}

		// The y scale is always written as 0, flattening the shadow to the x/z plane.
		this.newPos.y = this.yPos;
		((UnityEngine.Component)this).transform.position = this.newPos;
		((UnityEngine.Component)this).transform.localScale = new UnityEngine.Vector3(scale, 0f, scale);
	}
}
/// <summary>
/// Tracks only the z movement of parentObj and stretches x with the parent's z rotation.
/// </summary>
public class FutbolitoBlowShadow : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject parentObj;
	private UnityEngine.Vector3 iniPos = UnityEngine.Vector3.zero;
	private UnityEngine.Vector3 iniParentPos = UnityEngine.Vector3.zero;
	private UnityEngine.Vector3 initialScale = UnityEngine.Vector3.zero;
	private System.Single maxScale = 2.4f;
	private void Start ()
	{
		// Without a parent the component switches itself off, so Update never runs.
		if (this.parentObj == null)
		{
			((UnityEngine.Behaviour)this).enabled = false;
			return;
		}

		this.iniPos = ((UnityEngine.Component)this).transform.position;
		this.iniParentPos = this.parentObj.transform.position;
		this.initialScale = ((UnityEngine.Component)this).transform.localScale;
	}
	private void Update ()
	{
		if (this.parentObj != null)
		{
			UnityEngine.Vector3 pos = this.iniPos;
			// Keeps the start x and y and shifts z by how far the parent has moved in z since
			// Start.
			pos.z = this.iniPos.z + (this.parentObj.transform.position.z - this.iniParentPos.z);
			((UnityEngine.Component)this).transform.position = pos;
			UnityEngine.Vector3 scale = ((UnityEngine.Component)this).transform.localScale;
			System.Single scalex = this.initialScale.x;
			System.Single angle;
			angle = this.parentObj.transform.rotation.eulerAngles.z;
			// Folds the angle into 0..360 before the quadrant checks.
			angle = !(angle < 0f) ? !(angle > 360f) ? angle : angle - 360f : 360f + angle;
			// Triangle wave over the angle. The stretch is 0 at 0 and 180 degrees and peaks at
			// +2.4 at 90 and 270. At 45 degrees it is initial + 1.2.
			if (angle <= 90f)
			{
				scalex = this.initialScale.x + angle / 90f * this.maxScale;
			}

			if (angle > 90f && angle <= 180f)
			{
				scalex = this.initialScale.x + (1f - (angle - 90f) / 90f) * this.maxScale;
			}

			if (angle > 180f && angle <= 270f)
			{
				scalex = this.initialScale.x + (angle - 180f) / 90f * this.maxScale;
			}

			if (angle > 270f)
			{
				scalex = this.initialScale.x + (1f - (angle - 270f) / 90f) * this.maxScale;
			}

			scale.x = scalex;
			((UnityEngine.Component)this).transform.localScale = scale;
		}

	}
}
public class FutbolitoBorderCollision : UnityEngine.MonoBehaviour
{
	private UnityEngine.Transform parent;
	private FutbolitoPlayer playerScript;
	private void Start ()
	{
		this.playerScript = null;
		this.parent = ((UnityEngine.Component)this).transform.parent;
	}
	/// <summary>
	/// Sets a brake flag on the parent's FutbolitoPlayer on every physics step spent inside a
	/// trigger named EdgeR or EdgeL. Nothing here clears the flag.
	/// </summary>
	private void OnTriggerStay ( UnityEngine.Collider info )
	{
		if (((UnityEngine.Object)info).name == "EdgeR")
		{
			this.playerScript = (FutbolitoPlayer)((UnityEngine.Component)this.parent).gameObject.GetComponent(typeof(FutbolitoPlayer));
			this.playerScript.brakeRight = true;
		}

		if (((UnityEngine.Object)info).name == "EdgeL")
		{
			this.playerScript = (FutbolitoPlayer)((UnityEngine.Component)this.parent).gameObject.GetComponent(typeof(FutbolitoPlayer));
			this.playerScript.brakeLeft = true;
		}

	}
}
public class FutbolitoCPUPlayer : UnityEngine.MonoBehaviour
{
	public FutbolitoGameState gameStateScript;
	public System.Single minHeight = 0.6f;
	public System.Single goalWidth = 2f;
	/// <summary>
	/// A value of 10 makes moves pass 1.3 to the movement calls. It also sets the power-shot odds:
	/// Random.Range(1, 10) yields 1 to 9, so 8 gives an 8 in 9 chance and 9 or more always shoots.
	/// </summary>
	public System.Int32 powerValue = 8;
	public System.Single partnerDistance;
	private System.Single minZDistToFollow = 0.01f;
	private FutbolitoPlayer playerScript;
	public FutbolitoPlayer partnerScript;
	private UnityEngine.Transform[] players;
	private System.Single distanceHeight;
	private System.Single distanceWidth;
	private System.Boolean readyToShoot;
	private System.Single initialMovementTime;
	private void Start ()
	{
		this.distanceHeight = 0f;
		this.playerScript = (FutbolitoPlayer)((UnityEngine.Component)this).gameObject.GetComponent(typeof(FutbolitoPlayer));
		this.gameStateScript = (FutbolitoGameState)UnityEngine.Object.FindObjectOfType(typeof(FutbolitoGameState));
		this.players = this.playerScript.players;
		this.readyToShoot = true;
		this.Play();
	}
	public void Play ()
	{
		this.StartCoroutine(this.AIBehaviorCoroutine());
	}

	/// <summary>
	/// Polls every 0.01 s, forever, while the coroutine's object is alive.
	/// </summary>
	private System.Collections.IEnumerator AIBehaviorCoroutine ()
	{
		while (true)
		{
			yield return new UnityEngine.WaitForSeconds(0.01f);
			if (this.gameStateScript.gameState == FutbolitoState.GamePlay && this.gameStateScript.currentBall)
			{
				// Picks the figure whose z is nearest the ball. The start bound of 100 means
				// figures farther than 100 in z are never chosen, and currentPlayer stays -1.
				System.Single dStance = 100f;
				System.Int32 currentPlayer = -1;
				for (System.Int32 i = 0; i < this.players.Length; i++)
				{
					System.Single distance = UnityEngine.Mathf.Abs(this.players[i].position.z - ((UnityEngine.Component)this.gameStateScript.currentBall).transform.position.z);
					if (distance < dStance)
					{
						currentPlayer = i;
						dStance = distance;
					}
				}
				if (this.gameStateScript.currentBall && currentPlayer >= 0)
				{
					this.distanceHeight = dStance;
					System.Single xDistance = this.players[currentPlayer].position.x - ((UnityEngine.Component)this.gameStateScript.currentBall).transform.position.x;
					this.distanceWidth = UnityEngine.Mathf.Abs(xDistance);
					// Acts only when the chosen figure is within 2 units of the ball in x. After
					// acting it waits an extra 0.06 s.
					if (this.distanceWidth < 2f)
					{
						System.Single playerZ = this.players[currentPlayer].position.z;
						System.Single ballZ = ((UnityEngine.Component)this.gameStateScript.currentBall).transform.position.z;
						// Moves both this rod and the partner rod toward the ball's z whenever the
						// gap exceeds minZDistToFollow.
						if (playerZ > ballZ)
						{
							if (UnityEngine.Mathf.Abs(playerZ - ballZ) > this.minZDistToFollow)
							{
								if (this.powerValue == 10)
								{
									this.partnerScript.MovementDown(1.3f);
									this.playerScript.MovementDown(1.3f);
								}
								else
								{
									this.partnerScript.MovementDown();
									this.playerScript.MovementDown();
								}

							}

						}
						else
						{
							if (UnityEngine.Mathf.Abs(ballZ - playerZ) > this.minZDistToFollow)
							{
								if (this.powerValue == 10)
								{
									this.partnerScript.MovementUp(1.3f);
									this.playerScript.MovementUp(1.3f);
								}
								else
								{
									this.partnerScript.MovementUp();
									this.playerScript.MovementUp();
								}

							}

						}

						// Shoots only once aligned within 0.1 in z and with no earlier shot still
						// pending.
						if (this.distanceHeight < 0.1f && this.readyToShoot)
						{
							if (this.playerScript.side)
							{
								// For side true, a slow rotation fires when the figure is outside
								// the goal width or the ball is on its negative-x side, and the
								// ball is within 0.5 in x. Otherwise a power shot may fire within
								// 1.5 when the ball is on the positive-x side.
								if ((!(UnityEngine.Mathf.Abs(this.players[currentPlayer].position.z) <= this.goalWidth) || xDistance < 0f) && this.distanceWidth < 0.5f)
								{
									this.readyToShoot = false;
									this.StartCoroutine(this.AISlowShootCoroutine());
								}
								else if (this.distanceWidth < 1.5f && xDistance > 0f && UnityEngine.Random.Range(1, 10) <= this.powerValue)
								{
									this.readyToShoot = false;
									this.StartCoroutine(this.AIShootCoroutine());
								}

							}
							else
							{
								// Mirror of the side-true rules, with the x signs swapped.
								if ((!(UnityEngine.Mathf.Abs(this.players[currentPlayer].position.z) <= this.goalWidth) || xDistance > 0f) && this.distanceWidth < 0.5f)
								{
									this.readyToShoot = false;
									this.StartCoroutine(this.AISlowShootCoroutine());
								}
								else if (this.distanceWidth < 1.5f && xDistance < 0f && UnityEngine.Random.Range(1, 10) <= this.powerValue)
								{
									this.readyToShoot = false;
									this.StartCoroutine(this.AIShootCoroutine());
								}

							}

						}

						yield return new UnityEngine.WaitForSeconds(0.06f);
					}

				}

			}

		}
	}

	/// <summary>
	/// readyToShoot comes back only after at least 0.5 s and once this player is neither
	/// power-shooting nor rotating.
	/// </summary>
	private System.Collections.IEnumerator AISlowShootCoroutine ()
	{
		this.playerScript.RotateSlow();
		this.partnerScript.RotateSlow();
		yield return new UnityEngine.WaitForSeconds(0.5f);
		while (this.playerScript.powerShot || this.playerScript.rotating)
		{
			yield return new UnityEngine.WaitForSeconds(0.1f);
		}

		this.readyToShoot = true;
	}

	private System.Collections.IEnumerator AIShootCoroutine ()
	{
		this.playerScript.DoPowerShot();
		this.partnerScript.DoPowerShot();
		// Holds for a random 0.3 to 1 s before waiting on the player's shot state.
		System.Single shotTime = UnityEngine.Random.Range(0.3f, 1f);
		yield return new UnityEngine.WaitForSeconds(shotTime);
		while (this.playerScript.powerShot || this.playerScript.rotating)
		{
			yield return new UnityEngine.WaitForSeconds(0.1f);
		}

		this.readyToShoot = true;
	}

}
/// <summary>
/// Runs the intro fly-in, then keeps the camera aimed at the table or, during a goal, at the game
/// master.
/// </summary>
public class FutbolitoCameraManager : UnityEngine.MonoBehaviour
{
	public FutbolitoGameMaster gameMaster;
	public UnityEngine.Transform table;
	public UnityEngine.Transform futbolito;
	private FutbolitoGameState gameStateScript;
	private HudManager hudManager;
	private UnityEngine.Vector3 movement;
	private System.Boolean setCamera;
	private System.Boolean stopCamera;
	private FutbolitoGUIManager guiManager;
	private void Start ()
	{
		this.gameStateScript = (FutbolitoGameState)UnityEngine.Object.FindObjectOfType(typeof(FutbolitoGameState));
		this.hudManager = (HudManager)UnityEngine.Object.FindObjectOfType(typeof(HudManager));
		this.guiManager = (FutbolitoGUIManager)UnityEngine.Object.FindObjectOfType(typeof(FutbolitoGUIManager));
	}
	private void FixedUpdate ()
	{
		// Descends at 50 units per second until it is no more than 13 above the futbolito.
		if (((UnityEngine.Component)this).transform.position.y - this.futbolito.position.y > 13f)
		{
			this.movement = ((UnityEngine.Component)this).transform.position;
			this.movement.y = this.movement.y - 50f * UnityEngine.Time.deltaTime;
			((UnityEngine.Component)this).transform.position = this.movement;
		}
		else
		{
			if (!this.stopCamera)
			{
				this.setCamera = true;
			}

		}

		// Each step moves by the offset to the futbolito times deltaTime until the z gap is at
		// most 6. It then calls Ready and sets Intro once, and stopCamera keeps setCamera from
		// turning on again.
		if (this.setCamera)
		{
			if (((UnityEngine.Component)this).transform.position.z - this.futbolito.position.z <= 6f)
			{
				this.stopCamera = true;
				this.setCamera = false;
				this.hudManager.Ready();
				this.gameStateScript.gameState = FutbolitoState.Intro;
			}
			else
			{
				this.movement = ((UnityEngine.Component)this).transform.position - this.futbolito.position;
				((UnityEngine.Component)this).transform.Translate(this.movement * UnityEngine.Time.deltaTime);
			}

		}

	}
	/// <summary>
	/// LateUpdate aims after this frame's movement, so the look direction matches the final
	/// position.
	/// </summary>
	private void LateUpdate ()
	{
		if (this.guiManager.goal)
		{
			((UnityEngine.Component)this).transform.LookAt(((UnityEngine.Component)this.gameMaster).transform);
		}
		else
		{
			((UnityEngine.Component)this).transform.LookAt(this.table);
		}

	}
	public void Goal ()
	{
		this.gameMaster.Goal();
	}
}
