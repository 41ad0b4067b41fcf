using UnityEngine;

//This class shows a splash when a chair falls into the water

public class WaterSplasher : MonoBehaviour
{
	public GameObject particles;
	public AudioClip splashSound;
	private RalnevexGameState ralnevexGS;
	
	void Awake()
	{
		ralnevexGS = (RalnevexGameState) FindObjectOfType(typeof(RalnevexGameState));
	}
	
	void OnTriggerEnter(Collider col)
	{
		// Only objects tagged Chair splash; the particles appear at the chair, and the sound plays
		// at this object.
		if (col.tag == "Chair")
		{
			Instantiate(particles, col.transform.position, Quaternion.identity);
			ralnevexGS.audioManager.Play(splashSound, transform);
		}
	}
}
