/*
 * Waits for the first Animation found in the scene to play Fly, then removes this component 5.5
 * seconds later; while Fly keeps playing, another removal is scheduled every frame.
 */
using UnityEngine;

public class AvionCrow : MonoBehaviour {

	private Animation myAnimation;

	void Awake () {
		myAnimation = FindObjectOfType(typeof(Animation)) as Animation;
	}

	// Update is called once per frame
	void Update () {

		if(!myAnimation) {
			myAnimation = FindObjectOfType(typeof(Animation)) as Animation;

		}
		else {

			if(myAnimation.IsPlaying("Fly")) {
				Invoke("SelfDestruct",5.5f);
			}

		}

	}

	void SelfDestruct() {
		Destroy(this);
	}





}
