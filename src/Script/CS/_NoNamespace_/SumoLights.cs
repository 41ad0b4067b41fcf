/*
 * Swings this object back and forth about its local z axis forever, one degree per step. Start
 * picks the direction of the first swing, and the coroutine first turns the object half of angle
 * the other way so the swing is centred on its starting pose.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Example with angle 120: the object is first turned 60 degrees one way, then swings 120 steps
/// each way, covering 60 degrees on either side of where it began.
/// </summary>
[AddComponentMenu("Scripts/Sumo/SumoLights")]
public class SumoLights : MonoBehaviour
{
	public bool		startToRight;

	private int		count;
	public int		angle	= 120;
	/// <summary>
	/// Each step waits this long, but WaitForSeconds resumes no sooner than the next frame, so at
	/// most one step runs per frame.
	/// </summary>
	private float	delay	= 0.01f;
	
	
	
	void Start()
	{
		if(startToRight){
			StartCoroutine(RightAnimationCoroutine());
		}
		else{
			StartCoroutine(LeftAnimationCoroutine());
		}	
	}
	
	IEnumerator RightAnimationCoroutine()
	{
		// Integer halving: an odd angle such as 121 pre-turns 60 degrees, which leaves the sweep
		// one degree off centre.
		for(int i=0; i<(angle/2); i++)transform.Rotate(Vector3.forward * -1, Space.Self);
		
		while(true){
			count		= 0;
			while(count < angle){
				yield return new WaitForSeconds (delay);
				transform.Rotate(Vector3.forward * 1, Space.Self);
				count++;
			}
			count		= 0;
			while(count < angle){
				yield return new WaitForSeconds (delay);
				transform.Rotate(Vector3.forward * -1, Space.Self);
				count++;
			}
		}
		
	}
	
	IEnumerator LeftAnimationCoroutine()
	{
		// Same as the right-hand coroutine with every sign flipped, so the first swing goes the
		// other way.
		for(int i=0; i<(angle/2); i++)transform.Rotate(Vector3.forward * 1, Space.Self);
		while(true){
			count		= 0;
			while(count < angle){
				yield return new WaitForSeconds (delay);
				transform.Rotate(Vector3.forward * -1, Space.Self);
				count++;
			}
			count		= 0;
			while(count < angle){
				yield return new WaitForSeconds (delay);
				transform.Rotate(Vector3.forward * 1, Space.Self);
				count++;
			}
		}
		
	}
}
