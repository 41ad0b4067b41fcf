/*
 * Every fixed step, places the camera by the smallest player z above bottom. Both the forward
 * offset and the pitch scale with distance/maxDistance. Example: top 5 and bottom -11 give 16; the
 * lowest player at z -3 gives 8, half of maxZDelta and maxXRotation.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Porquiza/PorquizaCameraManager")]
public class PorquizaCameraManager: MonoBehaviour
{
	
	public Vector3 basePos;
	public float  baseXRot, distance, top = 5, bottom = -11;
	
	public Vector3 farPosition = new Vector3();
		
	public float maxDistance;
	public float maxZDelta;
	public float maxXRotation;
	
	public GameObject[] players;
	
	void Start()
	{
		maxDistance = top - bottom;
		
		basePos = transform.position;
		baseXRot = transform.eulerAngles.x;
		
		players = GameObject.FindGameObjectsWithTag("Player");
	}
	
	void FixedUpdate()
	{
		DoGetDistance();
		DoLocate();
	}
	
	private void DoGetDistance()
	{
		// Starting from maxDistance caps the result, and the loop keeps only the smallest value.
		distance = maxDistance;
		
		foreach( GameObject g in players ) 
		{
			float val = g.transform.position.z;
			
			distance = val - bottom < distance? val - bottom : distance;
		}
	}
	
	private void DoLocate()
	{
		transform.position = new Vector3(
			basePos.x,
			basePos.y,
			basePos.z + distance*maxZDelta/maxDistance
		);
		
		transform.eulerAngles = new Vector3(
			baseXRot + maxXRotation*distance/maxDistance,
			0,
			0
		);
	}
}
