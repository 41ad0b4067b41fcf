using UnityEngine;

// On-screen aid: the remote's button to press, shown (and its press animation played) while the player should press it.
[AddComponentMenu("Scripts/Common/Button Aid")]
public class ButtonAid : MonoBehaviour {
	
	void Start () {
		guiTexture.enabled = false;
	}
	
	public void ShowButton() {
		guiTexture.enabled = true;
		if(animation)
			animation.Play();
	}
	
	public void HideButton() {
		guiTexture.enabled = false;
		if(animation)
			animation.Stop();
	}
}
