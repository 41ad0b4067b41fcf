using UnityEngine; //For accesing GameObject, Rigidbody, Transform, Physics, Animation
using System.Collections; //For accesing Enumerations (optional)

//This class serves to control the movements of the players located at the lane.
//Attach this class to a GameObject (from the root or from its children)

[AddComponentMenu("Scripts/Vacas/Vacas CPU Player")]
public class VacasCPUPlayer : MonoBehaviour
{
	private VacasPlayer thisPlayer;
	private float distanceToJump = 0;
	private bool doJump = true;
		
	void Start()
	{
		thisPlayer = GetComponent(typeof(VacasPlayer)) as VacasPlayer;
						
		// Needs an object named Vaca with VacasCow; its control is turned off while a CPU player
		// runs.
		VacasCow cow = (VacasCow) GameObject.Find("Vaca").GetComponent(typeof(VacasCow));
		cow.enabled = false;
				
		/* A value between 6 & 12. It determines were will the CPU player do the jump */
		distanceToJump = 6 + Random.value * 6;
		
		/* 80% of the CPU players does the jump */
		doJump = (Random.value > 0.2f)?true:false;
	}
	
	void Update()
	{
		/* Just a probability, maybe increment the speed of the player */
		float rand = Random.value;
		// About half the frames add speedIncrement while speed is at most maxSpeed, so speed can
		// pass maxSpeed by one step.
		if (rand > 0.5f && thisPlayer.speed <= thisPlayer.maxSpeed)
		{
			thisPlayer.speed += thisPlayer.speedIncrement;
		}
		
		/* Player make the jump at a distance between 6 & 12 */
		if (!thisPlayer.jumped && doJump)
		{
			if (transform.position.x >= distanceToJump)
			{
				// No jump is made once the player is past x 15.
				if (transform.position.x < 15)
				{
					thisPlayer.MakeJump(false);
					enabled = false;
				}
			}
		}
	}
}
