/*
 * Holds the camera still for 2.5 seconds. It then moves the camera linearly from its scene
 * position to startingPoint over introDuration seconds and disables itself.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Dardos/DardosCamera")]
public class DardosCamera : MonoBehaviour
{
	private Vector3 distance;
	public Vector3 startingPoint;
	public int introDuration = 0;
	public float lapse;
	public bool wait = false;
	
	void Start ()
	{
		//Find Distance, by default at position 0,0,0
		distance = transform.position;
	}
	
	void Update ()
	{
		lapse += Time.deltaTime;
				
		if(lapse < 2.5f)
		return;
		
		// The Lerp fraction (lapse - 2.5) / introDuration goes from 0 to 1 across the intro.
		if(lapse-2.5f <= introDuration)
		{
			transform.position =  Vector3.Lerp(distance, startingPoint, (lapse-2.5f)/introDuration);
		}
		else
		{
			DardosCamera DardosCameraScript = (DardosCamera) GetComponent(typeof(DardosCamera));
			DardosCameraScript.enabled = false;
		}
	}
}
