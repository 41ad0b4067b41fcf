/*
 * Fades the material's _Color alpha from startOpacity toward endOpacity at fadeSpeed per second.
 * It sets the main camera's GUILayer at start and at finish and can destroy the object when done.
 */
using UnityEngine;

public class Fade : MonoBehaviour {

	Color mainColor;
	public float endOpacity;
	public float startOpacity = 1.0f;
	public float fadeSpeed = 1.0f;
	public bool destroyOnFinish;
	bool substract = false;
	GUILayer guiLayer;
	public bool enableGuiOnStart;
	public bool enableGuiOnFinish = true;


	// Use this for initialization
	void Start () {
		mainColor = transform.renderer.material.GetColor("_Color");
		mainColor.a = startOpacity;
		// The direction is fixed here. Equal values take the rising branch and count as finished
		// on the first frame.
		if(startOpacity>endOpacity) {
			substract = true;
		}
		guiLayer = (GUILayer)Camera.main.GetComponent(typeof(GUILayer));
		guiLayer.enabled = enableGuiOnStart;
	}

	void Update()
	{
		if (substract) {
			if(mainColor.a > endOpacity) {
				mainColor.a -= Time.deltaTime*fadeSpeed;
			}
			else {
				// This runs every frame after the end is reached. Alpha is not clamped, so it can
				// pass endOpacity by up to one step.
				guiLayer.enabled = enableGuiOnFinish;
				if(destroyOnFinish) {
					Destroy(gameObject);
				}
			}
		}
		else {
			if (mainColor.a < endOpacity) {
				mainColor.a += Time.deltaTime*fadeSpeed;
			}
			else {
				guiLayer.enabled = enableGuiOnFinish;
				if(destroyOnFinish) {
					Destroy(gameObject);
				}
			}
		}
		transform.renderer.material.SetColor("_Color", mainColor);
	}
}
