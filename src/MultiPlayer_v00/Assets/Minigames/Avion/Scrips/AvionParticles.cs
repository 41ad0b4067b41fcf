/*
 * After a random pause, spawns a random prefab at a random spawn point and parents it to world so
 * it moves with the world. Each spawned object is destroyed 15 seconds later.
 */
using UnityEngine;

public class AvionParticles : MonoBehaviour {
	
	public GameObject[] particles;
	public Transform[] spawnPoints;
	
	public Transform world;
	
	float timeSleep;
	float timeDelay;
	
	void Start () {
		
		SetTimeDelay();

	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Time.time - timeSleep > timeDelay) {
			GameObject npcParticle = Instantiate(particles[ Random.Range(0, particles.Length) ], spawnPoints[ Random.Range(0, spawnPoints.Length) ].position, Quaternion.identity) as GameObject;
			npcParticle.transform.parent = world;
			Destroy(npcParticle,15f);
			
			SetTimeDelay();
		}
	
	}
	
	
	/// <summary>
	/// Restarts the wait from now with a delay of 2 to 6 seconds; the overloads shift or set that
	/// range.
	/// </summary>
	void SetTimeDelay() {
		timeSleep = Time.time;
		timeDelay = Random.Range(2f,6f);
	}
	
	void SetTimeDelay(float minTime) {
		timeSleep = Time.time;
		timeDelay = Random.Range(minTime,6f + minTime);
		
	}
	
	void SetTimeDelay(float minTime, float maxTime) {
		timeSleep = Time.time;
		timeDelay = Random.Range(minTime,maxTime);
		
	}
	
	
}
