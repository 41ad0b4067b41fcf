/*
 * Fades the material's _Color alpha between two opacities like Fade. Reset rewinds it to the
 * starting color for reuse.
 */
using UnityEngine;

public class PauseFade : MonoBehaviour {

	Color mainColor;
	Color initialColor;
	public float endOpacity;
	public float startOpacity = 1.0f;
	public float fadeSpeed = 1.0f;
	public bool destroyOnFinish;
	bool substract = false;
	[HideInInspector]
	public GUILayer guiLayer;
	public bool enableGuiOnStart;
	public bool enableGuiOnFinish;


	// Use this for initialization
	void Start () {
		mainColor = transform.renderer.material.GetColor("_Color");
		mainColor.a = startOpacity;
		// Holds the starting color with startOpacity already applied, so Reset can restore it.
		initialColor = mainColor;
		if(startOpacity>endOpacity) {
			substract = true;
		}
		guiLayer = (GUILayer)Camera.main.GetComponent(typeof(GUILayer));
		guiLayer.enabled = enableGuiOnStart;
	}

	/// <summary>
	/// Restores the starting color and GUI state, fetching the GUILayer if Start has not cached it
	/// yet. The fade direction stays as Start set it.
	/// </summary>
	public void Reset() {
		mainColor = initialColor;

		if(guiLayer) {
			guiLayer.enabled = enableGuiOnStart;
		}
		else {
			guiLayer = (GUILayer)Camera.main.GetComponent(typeof(GUILayer));
			guiLayer.enabled = enableGuiOnStart;
		}

	}

	
	// Update is called once per frame
	void Update () {
		if (substract) {
			if(mainColor.a > endOpacity) {
				// Each step is 0.02 times fadeSpeed per frame and ignores Time.deltaTime, so it
				// keeps advancing when Time.timeScale is zero. At speed 1, a fade from 1 to 0
				// takes 50 frames.
				mainColor.a -= 0.02f*fadeSpeed;
			}
			else {
				guiLayer.enabled = enableGuiOnFinish;
				if(destroyOnFinish) {
					Destroy(gameObject);
				}
			}
		}
		else {
			if (mainColor.a < endOpacity) {
				mainColor.a += 0.02f*fadeSpeed;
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
