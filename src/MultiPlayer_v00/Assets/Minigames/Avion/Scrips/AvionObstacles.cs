/*
 * Holds a block's escape slots, which AvionCPUPlayer reads as index 0 and index 1.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Avion/AvionObstacles")]
public class AvionObstacles : MonoBehaviour {
	
	public int[] obstaclesUbication;

}
