/*
 * Holds inspector-set waypoints, a waypoint index, a MoveController target and a transform.
 */
using UnityEngine;

public class LaTraesNun : MonoBehaviour {
   
	public Vector3[] Waypoints;
	public MoveController Target;
	public int wayPointNumber = 0;
    public Transform vengala;
}
