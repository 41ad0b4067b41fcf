/*
 * Moves this object to handPoint's position every frame, leaving rotation unchanged.
 */
using UnityEngine;

public class PinataRopeController : MonoBehaviour
{
	public Transform handPoint;
	
	void Update()
	{
		transform.position = handPoint.position;
	}
}
