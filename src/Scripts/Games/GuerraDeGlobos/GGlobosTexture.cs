/*
 * Tiles the main texture horizontally by the object's X scale, so scale 3 repeats it three times.
 */
using UnityEngine;

public class GGlobosTexture : MonoBehaviour {

	void Start () {
		renderer.material.mainTextureScale = new Vector2(transform.localScale.x, 1) ;
		
	}
}
