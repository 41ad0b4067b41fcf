/*
 * Scrolls the material's main texture offset each frame, at offsetSpeed scaled separately on each
 * axis.
 */
using UnityEngine;

public class LaTraesWaterMovement : MonoBehaviour {

	public float offsetSpeed;
	public Vector2 offsetMultiplier;

	private Vector2 currentOffset;
	
	void Update () {
	
		currentOffset.x-= Time.deltaTime*offsetSpeed*offsetMultiplier.x;
		// Wraps the offset into (0, 1]: -0.02 becomes 0.98, and exactly 0 becomes 1.
		currentOffset.x = currentOffset.x>0?currentOffset.x:1+currentOffset.x;
		
		currentOffset.y-= Time.deltaTime*offsetSpeed*offsetMultiplier.y;
		currentOffset.y = currentOffset.y>0?currentOffset.y:1+currentOffset.y;
	
		renderer.material.mainTextureOffset = currentOffset;
	}
}
