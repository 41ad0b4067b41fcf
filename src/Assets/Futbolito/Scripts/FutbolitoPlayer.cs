using UnityEngine;
using System.Collections;

/// <summary>
/// One rod. It slides along its local forward axis, rotates about world Z, and runs timed spins for
/// the power shot and the slow turn.
/// </summary>
public class FutbolitoPlayer : MonoBehaviour
{	
	// Indicates if the player is on the board or behind
	public bool isAlive;
	
	// Is the player suppose to move or not to move
	[HideInInspector]
	public bool brakeRight;
	[HideInInspector]
	public bool brakeLeft;
	
	//	**
	//	For debugin global information about force and acceleration
	//	**
	// The current level of energy for debuging
	[HideInInspector]
	public float curForce;
	// Indicates if the player Could shoot with power or not
	[HideInInspector]
	public bool powerShot;
	// Indicates if the player is rotating the handel
	[HideInInspector]
	public bool rotating;
	
	// Player number that matches players output of WiiRemoteInput plugin
	public int playerNumber;
	
	// An indicator sprite that points to the current player
	public Transform myIndicator;
	
	// Position and rotations reseter when goal made
	private Vector3 selfPosition;
	private Quaternion selfRotation;
	
	// Indicates the direction of the current player
	public bool side;
	
	// List of players belonging to this team
	public Transform[] players;
	
	// A reference to other players in the game
	public Transform[] referencesOfPlayers;
	
	// Indicates the current angle this player arms have
	[HideInInspector]
	public float currentAngle;

	// Indicates the general position (who knows why) the player is
	public float minHeight;
	
	// Cache the initial roation
	private Quaternion initialRotation;

	//	**
	//	For the powershot information configuration	
	//	**
	// The time that this shot will take to do the whole round
	private float powerShotTime = 0.5f;
	// The speed of the turn for power shot
	private float powerShotSpeed = 3000;
	
	//	**
	//	For the stealing configuration
	//	**
	// The time that this shot will take to do the whole round
	private float slowShotTime = 0.8f;
	// The speed of the turn for power shot
	private float slowShotSpeed = 1000;
		
	//	**
	//	 For movement incremental rotations
	//	 **
	// From how many degrees take it as a movement
	private float rotIncrement = 10.0f;
	
	/// <summary>
	/// Stores the starting pose so RestartPosition and ResetAngles can return to it.
	/// </summary>
	void Start() {
		selfPosition = transform.position;
		selfRotation = transform.rotation;
		
		brakeRight = false;
		brakeLeft = false;
		isAlive = false;
		
		initialRotation = transform.localRotation;
	}
		
	// Restarts the position of other player and resets the ball position as well
	// has a local method and for synchronized (remote) games too
	void RestartPosition(){
		// Reset player automatically
		transform.position = selfPosition;
		transform.rotation = selfRotation;
		
		// Stopping rotational forces
		rigidbody.angularVelocity = Vector3.zero;
		
		// Killing residual velocity
		rigidbody.velocity = Vector3.zero;	
	}
	
	//	**
	//	Movement management for human controlled players	
	//	**
	public void MovementUp(){
		// Moving up clears brakeLeft, the flag that blocks moving down. brakeRight stays as set
		// elsewhere.
		if(!brakeRight && isAlive)
			transform.Translate(Vector3.forward * 5 * Time.deltaTime);
		
		brakeLeft = false;
	}
	
	public void MovementDown(){
		if(!brakeLeft && isAlive)
			transform.Translate(Vector3.forward * -5 * Time.deltaTime);
		
		brakeRight = false;
	}
	
	//	**
	//	Movement with parameter calls for AI controlled players	
	//	**
	public void MovementUp(float distance){
		// AI variant. The speed scales with distance, so a distance of 1 matches the human call's
		// 5 units per second.
		if(!brakeRight && isAlive)
			transform.Translate(Vector3.forward * distance * 5 * Time.deltaTime);
		
		brakeLeft = false;
	}
	
	public void MovementDown(float distance){
		if(!brakeLeft && isAlive)
			transform.Translate(Vector3.forward * -distance * 5 * Time.deltaTime);
	
		brakeRight = false;
	}
	
	//	**
	//	To slowly take the position of a player
	//	**
	public void RotateSlow(){
		// rotating stops a second slow spin from starting while one is running.
		if(!rotating)
		{
			rotating = true;
			StartCoroutine(DoRotateSlowly());
		}
	}
	
	IEnumerator DoRotateSlowly(){
		
		float startTime = Time.time;
		
		while ( Time.time < startTime + slowShotTime ) {
			
			// Degrees per second converted to radians. The sign follows side, so the two
			// directions spin opposite ways.
			float shotAmount = ( !side ? 1 : -1 ) * Time.deltaTime * slowShotSpeed * Mathf.Deg2Rad;
			transform.RotateAround(new Vector3(0,0,1), shotAmount);
			
			yield return new WaitForSeconds(0.01f);
		}
		
		rotating = false;
		ResetAngles();
	}
	
	//	**
	//	Movement management for human controlled players' handle rotation	
	//	**
	public void DoRotateHandle(float roll)
	{
		// Direction of the turn, taking the shortest way around
		short direction = 0;
		float difference = 0.0f;
		
		// Picks the shorter way around. Example: from 350 to 10, the difference is above 180, so
		// direction is +1 and the bar goes forward through 0.
		if(currentAngle > roll)
		{
			if(currentAngle - roll > 180)
				direction = 1;
			else
				direction = -1;
			
			difference = currentAngle - roll;
		}
		
		if(roll > currentAngle)
		{
			if(roll - currentAngle > 180)
				direction = -1;
			else
				direction = 1;
			
			difference = roll - currentAngle;
		}
		
		// At most one rotIncrement step per call, so the bar follows the remote in 10-degree steps
		// and ignores smaller differences.
		if(difference > rotIncrement)
		{
			rotIncrement = (rotIncrement > rotIncrement * 2.0f) ? rotIncrement * 2.0f : rotIncrement;
			
			transform.RotateAround(new Vector3(0,0,1), -1 * direction * rotIncrement * Mathf.Deg2Rad);
			currentAngle += direction * rotIncrement;
			
			// Keeps currentAngle in the same 0–360 range that GetRoll returns.
			if(currentAngle > 360)
				currentAngle -= 360;
			
			if(currentAngle < 0)
				currentAngle = 360 + currentAngle;
		}
	}	
	
	//	**
	//	Activates the power shot	
	//	**		
	public void DoPowerShot()
	{
		// Set before the coroutine starts, so IsPowerShooting stops handle rotation for the whole
		// spin. This method does not check it itself; the caller does.
		powerShot = true;
		
		StartCoroutine(PowerShot());
	}
	
	IEnumerator PowerShot()
	{
		// to reset X amount of seconds
		float startTime = Time.time;
		
		// 0.5 s at 3000 degrees per second is about 1500 degrees, roughly four turns. The exact
		// amount depends on frame timing.
		while ( Time.time < startTime + powerShotTime ) {
			
			float shotAmount = ( !side ? 1 : -1 ) * Time.deltaTime * powerShotSpeed * Mathf.Deg2Rad;
			transform.RotateAround(new Vector3(0,0,1), shotAmount);
			
			yield return new WaitForSeconds(0.01f);
		}
		
		// Reset power shot
		powerShot = false;
		// Snaps back to the start pose and zeroes currentAngle, so roll tracking starts again from
		// 0.
		ResetAngles();
	}
	
	// Is it powershooting??
	public bool IsPowerShooting()
	{
		return powerShot;
	}
	
	//	**
	//	Sets the initial rotation for this player bar	
	//	**
	public void ResetAngles()
	{
		transform.localRotation = initialRotation;
		currentAngle = 0.0f;
	}
}
