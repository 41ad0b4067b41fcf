/*
 * Plays sndBall through the scene's AudioManager, which is looked up once in Start, each time this
 * object collides with something.
 */
using UnityEngine;

public class TitleScreenBall : MonoBehaviour {
	
	public AudioClip sndBall;
	//variables internas
	private AudioManager sndManager;
	
	// Use this for initialization
	void Start () {
		sndManager = (AudioManager)FindObjectOfType(typeof(AudioManager));
	}
	
	void OnCollisionEnter (Collision info) {
		sndManager.Play(sndBall, transform, 0.6f, 1.0f, false, false );
	}
}
