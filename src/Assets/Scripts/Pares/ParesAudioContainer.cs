/*
 * Holds the card game's audio clips and the scene's AudioManager, which other scripts use to play
 * them.
 */
using UnityEngine;

public class ParesAudioContainer : MonoBehaviour {
		
	//audios
	public AudioClip mainMusicLoop;
	public AudioClip hideCarta;
	public AudioClip revealCarta;
	public AudioClip selectCarta;
	public AudioClip chido;
	public AudioClip gacho;
	public AudioClip fireWorks;
	
	[HideInInspector]
	public AudioManager audioManager;
	
	// Use this for initialization
	void Awake () {		
		// Looked up in Awake so it is set before other scripts' Start methods run.
		audioManager = (AudioManager) FindObjectOfType(typeof(AudioManager));
	}
}
