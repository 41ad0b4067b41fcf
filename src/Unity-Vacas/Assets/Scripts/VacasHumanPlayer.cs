/*
 * Reads this player's Wii remote every unpaused frame. A swing above minInputValue adds three
 * speed increments, up to maxSpeed. Pressing A or B while x is between 5 and 12 makes the jump and
 * disables the component. Without a swing, speed drops by slowDown each frame after ten idle
 * frames, never below zero.
 */
using UnityEngine;

[AddComponentMenu ("Scripts/Vacas/Vacas Human Player")]
public class VacasHumanPlayer : MonoBehaviour 
{
	private VacasPlayer thisPlayer;                             /* player object */
	private bool currentKey;    								/* space key */
	private uint playerNumber;									/* player number: 0, 1, 2 or 3 */
	private int frames;
	public float minInputValue;
	// Use this for initialization
	void Start () {
		thisPlayer = (VacasPlayer)GetComponent(typeof(VacasPlayer));
		playerNumber = (uint)thisPlayer.playerNumber;
		// Replaces any value set in the inspector.
		minInputValue=1.3f;
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.timeScale==0)	return;
		WiiRemote current = WiiInput.GetControllerState(playerNumber);
		
		if((current.accelerationSpeed)>minInputValue)
		{
			if(thisPlayer.speed<thisPlayer.maxSpeed)
				thisPlayer.speed += thisPlayer.speedIncrement*3;
			else thisPlayer.speed = thisPlayer.maxSpeed;
			currentKey = true;
			frames = 0;
		}

		if(
		   	   (current.GetButton(WiiButton.Button_A) ||
	           current.GetButton(WiiButton.Button_B))
		   && !thisPlayer.jumped && transform.position.x>=5 && transform.position.x<=12)				/* if the keys were hit then jump */
		{
			enabled = false;
			thisPlayer.MakeJump(true);
			return;
		}
		
		if(currentKey==false)
		{	
			frames++;
			if(frames>=int.MaxValue)
			{
				frames = 10;
			}
			// Ten frames of grace before slowing, so short gaps between swings keep speed.
			if(frames>10)
			{
				thisPlayer.speed-=thisPlayer.slowDown;
			}
			if(thisPlayer.speed<=0)
			{
				thisPlayer.speed = 0;
			}	
		}
				
	currentKey = false;	
	}
}
