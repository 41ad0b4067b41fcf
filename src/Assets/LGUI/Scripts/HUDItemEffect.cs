/*
 * Plays a one-off hop on a GUITexture. Setting itemEffect to jump makes Update raise the texture
 * along a half sine over totalTime seconds. It then restores the inset captured in Start and
 * switches back to Static.
 */
using UnityEngine;

public class HUDItemEffect : MonoBehaviour {
	public HUDMovementEffect itemEffect = HUDMovementEffect.Static;
	
	private float totalTime = 0.3f;
	private float maxHeight = 20f;
	public float delta;
	
	public Rect myFirstPosition;
	public float currentDisplacement;
	
	private GUITexture myTexture;
	// Use this for initialization
	void Start () {
		myTexture = (GUITexture)gameObject.GetComponent(typeof(GUITexture));
		myFirstPosition = myTexture.pixelInset;
	}
	
	// Update is called once per frame
	void Update () {
		switch (itemEffect) {
			case HUDMovementEffect.Static:
				break;
			
			case HUDMovementEffect.jump:
				delta += Time.deltaTime;
				// Resetting delta to 0 here makes the next lines compute a displacement of 0, so
				// the final frame lands exactly on the start position.
				if(delta >= totalTime)
				{
					myTexture.pixelInset = myFirstPosition;
					delta = 0;
					itemEffect = HUDMovementEffect.Static;
				}
				// At delta 0.15 of 0.3 the angle is π/2, so the texture sits the full 20 pixels
				// up.
				currentDisplacement = maxHeight * Mathf.Sin(Mathf.PI*delta/totalTime);
				myTexture.pixelInset = new Rect(myFirstPosition.x,myFirstPosition.y + currentDisplacement,myFirstPosition.width,myFirstPosition.height);
				break;
			
		}
	
	}
	
}
