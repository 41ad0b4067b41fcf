/*
 * Plays a randomly chosen pull animation on request, then falls back to the looping Idle clip.
 */
using UnityEngine;

public class PinataGameMaster : MonoBehaviour {
	Animation animationController;
	short pullAnimations = 4;
	
	// Use this for initialization
	void Start () {
		animationController = (Animation)gameObject.GetComponentInChildren(typeof(Animation));
		animationController["Idle"].wrapMode = WrapMode.Loop;
		animationController["Pull1"].speed = 1.1f;
		animationController["Pull4"].speed = 1.1f;
	}
	
	public void DoPull () {
		// Random.Range with ints excludes the upper bound, so this picks Pull1 through Pull4.
		animationController.CrossFade("Pull" + Random.Range(1, pullAnimations + 1));
		animationController.PlayQueued("Idle");
	}
}
