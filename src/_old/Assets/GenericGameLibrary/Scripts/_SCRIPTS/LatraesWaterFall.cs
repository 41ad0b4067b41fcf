/*
 * Scrolls the main texture's U offset by -2.5 per second; V stays 1.
 */
using UnityEngine;

public class LatraesWaterFall : MonoBehaviour {
	
	public float delta;
	float factor = 5f;

	void Update () {
		delta += Time.deltaTime * factor;
		renderer.material.mainTextureOffset = new Vector2(-delta/2f, 1f);
	}
}
