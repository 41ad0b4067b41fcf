/*
 * One second after starting, spawns the particle prefab chosen by color at this position and
 * removes its own object; color must be a valid index into particles.
 */
using UnityEngine;

public class CazaTesorosDestroyTreasure : MonoBehaviour {


	public	int				color;
	public Transform[]		particles;

	// Use this for initialization
	void Start () 
	{
		Invoke("DestroyThis",1);
	}

	void DestroyThis () 
	{
		Instantiate(particles[color],this.transform.position,particles[color].transform.rotation);
		Destroy(this.gameObject);
	}
}
