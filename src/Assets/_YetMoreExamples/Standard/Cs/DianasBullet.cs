/*
 * Plays one randomly picked clip from bullethit when spawned; the rounded index runs from 0 to 5.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Dianas/DianasBullet")]
public class DianasBullet : MonoBehaviour {
	
	public AudioClip[] bullethit;
	
	void Start() {
		audio.clip = bullethit[Mathf.RoundToInt(Random.value * 5)];
	    audio.Play();
	}
	
	void Update () {
	
	}
}
