using UnityEngine;

/// <summary>
/// Turns one Wii remote's tilt into handle rotation or a power shot, and the nunchuk stick or the
/// A/B buttons into sliding the bar.
/// </summary>
public class FutbolitoHumanPlayer : MonoBehaviour {
	
	public bool isAlive;
	
	//	**
	//	Configuration variables for the acceleration
	//	**
	// The threshold that starts pulling the barrel
	private float forceLimit = 1.5f;
	// Debuging variable
	public float curForce;
	
	// Indicates the initial state of the players
	[HideInInspector]
	public bool nPC;
		
	//	**
	//	Control variables for player controller
	//	**
	// Cache the player script for quickly access
	[HideInInspector]
	public FutbolitoPlayer playerScript;
		
	// Initial side of the futbolito
	private bool side;
		
	
	void Start () {
		playerScript = (FutbolitoPlayer)gameObject.GetComponent(typeof(FutbolitoPlayer));
		
		side = playerScript.side;
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
		// Input is read only while the player is alive, but curForce below is cleared on every
		// physics step either way.
		if(playerScript.isAlive)
		{
			// Cache the wii input state
			WiiRemote controllerState = WiiInput.GetControllerState((uint)playerScript.playerNumber);
		
			Vector3 force =	controllerState.acceleration;
			
			curForce = controllerState.accelerationSpeed;
			
			// For debuging  mostly!
			playerScript.curForce = curForce;
			
			// Play moving the rope
			if(!playerScript.IsPowerShooting()){
			
				// The power-shot threshold on x is mirrored by side: x above forceLimit on one
				// side, x below -forceLimit on the other. y above forceLimit triggers it on both
				// sides.
				if(side){
					
					if(force.x < forceLimit && force.y < forceLimit)
					{
						// If the power shot condition has not been fulfill....
						playerScript.DoRotateHandle(GetRoll(force));
					}
					else
					{
						playerScript.DoPowerShot();
					}
				}
				else
				{
					if(force.x > -1.0f * forceLimit && force.y < forceLimit)
					{
						// If the power shot condition has not been fulfill....
						playerScript.DoRotateHandle(GetRoll(force));
					}
					else
					{
						playerScript.DoPowerShot();
					}
				}
			}
			
			// moving and breaking				
			if(controllerState.deviceType == WiiDevType.Nunchuk){
					
				WiiNunchuk nunchuk = controllerState.nunchuk;
				
				Vector2 rightStick = nunchuk.stick;
				
				// Stick deflection past 0.5 either way counts as a move. The band in between is
				// ignored.
				if(rightStick.y > 0.5f){
					playerScript.MovementDown();
				}
				
				if(controllerState.nunchuk.stick.y < -0.5f){
					playerScript.MovementUp();
				}
			}
			
			if(controllerState.deviceType == WiiDevType.Standard)
			{
				if(controllerState.GetButton(WiiButton.B)){
					playerScript.MovementDown();
				}
				
				if(controllerState.GetButton(WiiButton.A)){
					playerScript.MovementUp();
				}
			}
		}
		
		// Reset the current speed for debugging
		playerScript.curForce = 0;
	}
	
	public float GetPitch(Vector3 acc)
	{
	   // Pitch in degrees. When y is negative the result goes past 90 degrees, so it covers the
	   // whole circle. Example: z = 0.5 with y >= 0 gives -30.
	   float pitch = -1 * Mathf.Asin(acc.z)*( 180/Mathf.PI );
	   if( acc.y<0.0f ) {
	      pitch = (acc.z<0.0f) ? 180-pitch : -180-pitch;
	   }
	   return pitch;
	}
	
	public float GetRoll(Vector3 acc)
	{
	   // Roll in degrees, folded into [0, 360). Examples: (x=0, y=1) gives 180; (x=1, y=0) gives
	   // 90; (x=-1, y=0) gives -90, which becomes 270.
	   float roll = Mathf.Atan2(acc.x,acc.y) * (180/Mathf.PI);
	   roll = (acc.x<0.0f) ? -180-roll : 180-roll;
		roll = (roll >= 0) ? roll  : 360+roll;

	   return roll;
	}
	
}
