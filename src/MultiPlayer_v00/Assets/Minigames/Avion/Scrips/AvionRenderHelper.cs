/*
 * When a collider without NPC in its name enters, applies newColor to it. With opacy off it also
 * switches the collider to a transparent shader and lowers alpha by changeSpeed per second for one
 * second; with opacy on it restores originalShader instead.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Avion/AvionHumanPlayer")]
public class AvionRenderHelper : MonoBehaviour {
	
	public Color newColor;
	public bool opacy;
	public int changeSpeed;
	bool startOpacy = false;
	public Shader originalShader;
	
	float timeLapse = 0f;
	
	Transform parent;

	Renderer hitRenderer;
	
	 void Update () {
	
		if(startOpacy) {
			newColor.a -= (changeSpeed * Time.deltaTime);
			hitRenderer.material.color = newColor;
			timeLapse += Time.deltaTime;
			if(timeLapse > 1.0f) {
				startOpacy = false;
				// Alpha is reset for the next hit but not reapplied to the material.
				newColor.a = 1f;
				timeLapse = 0;
			}
		}
				
	}
	 void OnTriggerEnter (Collider collInfo) {
		
		if(collInfo.name.Contains("NPC")) {
			return;
		}

		hitRenderer = collInfo.renderer;
		startOpacy = !opacy;
			
		if(!opacy) {
				hitRenderer.material.shader = Shader.Find ("Transparent/Diffuse");
		}
		else {
				hitRenderer.material.shader = originalShader;
		} 
		hitRenderer.material.color = newColor;
	}
	
}
