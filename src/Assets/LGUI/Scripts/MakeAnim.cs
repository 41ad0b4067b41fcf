/*
 * Doubles both clip speeds and hides the object on load. PlayAnimation, run as a coroutine, shows
 * the object, plays Intro for 0.3 seconds, then plays Outro and hides it.
 */
using UnityEngine;
using System.Collections;

public class MakeAnim : MonoBehaviour {
	
	
	void Awake(){
		animation["Intro"].speed = 2;
		animation["Outro"].speed = 2;
		
		animation.Play("Outro");
		gameObject.active = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public IEnumerator PlayAnimation(){
		gameObject.active = true;
		animation.Play("Intro");
		yield return new WaitForSeconds(0.3f);
		animation.Play("Outro");
		gameObject.active = false;
    }
}
