/*
 * Creates a balloon from the ballon prefab at this spawner's position and parents it to the
 * spawner, once in Start and again on each later CreateBallon call. Every call after the first
 * also plays a random explosion sound and a random surprise sound.
 */
using UnityEngine;

public class GlobosSpawn : MonoBehaviour
{
	// PUBLIC MEMBERS //
	
	public GameObject ballon;
	
	// PRIVATE MEMBERS //
	
	AudioManager audioManager;
	GlobosIncidental globosIncidental;
	bool primero; // El primero globo no lo tenemos que crear con un sonido..
	
	// CONSTRUCTOR METHOD //
	
	public GlobosSpawn()
	{
	}
	
	// PRIVATE METHODS //
	
	public void Start()
	{
		audioManager = GameObject.Find("AudioManager").GetComponent(typeof(AudioManager)) as AudioManager;
		globosIncidental = FindObjectOfType(typeof(GlobosIncidental)) as GlobosIncidental;
		
		CreateBallon();
	}
	
	public void CreateBallon()
	{
		// False only before the first balloon, so the first spawn is silent.
		if(primero)
		{
			AudioSource sourceA = audioManager.PlayRandomBox(globosIncidental.globoExplo, gameObject.transform, 1.0f, 1.0f, false, false);
			AudioSource sourceC = audioManager.PlayRandomBox(globosIncidental.globosSurprice, gameObject.transform, 1.0f, 1.0f, false, false);
		}
		
		GameObject screenLights = (GameObject)Instantiate(ballon,transform.position,Quaternion.identity);
        screenLights.transform.parent=transform;
		primero = true;
	}
}
