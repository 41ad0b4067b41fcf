/*
 * Gives each candy a random texture, moves it along an eased path to a target spot, then waits for
 * it to be collected. FallRandom and FallTorwards only set finalPosition and start Fall. Fall
 * marks the candy pickable on landing and starts the lifeTime countdown. A player touching a
 * landed candy scores one point; the candy then hops away, drops back onto them and is destroyed.
 */
using UnityEngine;
using System.Collections;

public class PinataCandyController : MonoBehaviour {
	public float floorPos = 0f;
	public float playerPos = 0f;
	public Material[] candyMaterials;

	private bool pickable = false;
	private Vector3 finalPosition;
	private bool awarded = false;
	
	public float fallingTime = 0.2f;
	public float lifeTime = 5f;
	
	private float flyAwayDistance = 2f;
	private float flyAwayY = 1f;
	
	// Use this for initialization
	void Start () {
		((Renderer)GetComponentInChildren(typeof(Renderer))).material.mainTexture = candyMaterials[Random.Range(0, candyMaterials.Length)].mainTexture;
	}
	
	void OnTriggerStay (Collider other) {
		// Runs every physics step while overlapping. awarded blocks a second point, because Fall
		// sets pickable back to true during the pickup flight.
		if(!pickable || awarded) return;
		
		if (other.CompareTag("Player")) {
			GetPicked(other.transform);
		}
	}

	//------------------------------ actions ------------------------------//
	
	public void FallRandom(float maxDistance){
	    float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
	    // A random direction on the XZ plane scaled by a random radius in [0, maxDistance], so the
	    // landing spot lies inside a disc around the spawn point.
	    Vector3 spawnAdd = new Vector3(Mathf.Cos(angle),0f,Mathf.Sin(angle)) * Random.Range(0,maxDistance);
		finalPosition = transform.position + spawnAdd;
		finalPosition.y = floorPos;
		StartCoroutine(Fall());
	}
	
	public void FallTorwards(Transform target) {
		finalPosition = target.position;
		finalPosition.y = playerPos;
		finalPosition.x += Random.Range(-0.1f, 0.1f);
		finalPosition.z += Random.Range(-0.1f, 0.1f);
		StartCoroutine(Fall());
	}
	
	void GetPicked(Transform picker) {
		StartCoroutine(Picked(picker));
		if(!awarded) {
			((PinataPlayerActions)picker.GetComponent(typeof(PinataPlayerActions))).ReceivePoint();
			awarded = true;
			transform.parent = null;
		}
	}
	
	//------------------------------ coroutines ------------------------------//
	
	IEnumerator Fall () {
        Vector3 startPosition = transform.position;
        float startTime = Time.time;
		while(Time.time < startTime + fallingTime) {
            float t = (Time.time - startTime) / fallingTime;
            Vector3 newPosition = startPosition + (finalPosition - startPosition) * t;
            // Height eases in with 1 - cos(pi/2 * t): at t = 0.5 about 29% of the drop is covered,
            // and the full drop at t = 1.
            newPosition.y = startPosition.y - (startPosition.y - finalPosition.y) * (1 - Mathf.Cos(Mathf.PI / 2f * t));
            transform.position = newPosition; 
			yield return new WaitForEndOfFrame();
		}
        transform.position = finalPosition;
		StartCoroutine(Land());
		pickable = true;
	}
	
	IEnumerator Picked(Transform picker) {
		StopCoroutine("Land");
		finalPosition = picker.position + (transform.position - picker.position).normalized * flyAwayDistance;
		finalPosition.y = flyAwayY + floorPos;
		StartCoroutine(Fall());
		yield return new WaitForSeconds(fallingTime);
		FallTorwards(picker);
		yield return new WaitForSeconds(fallingTime);
		Destroy(gameObject);
	}
	
	IEnumerator Land() {
		yield return new WaitForSeconds(lifeTime);
		Destroy(gameObject);
	}
}
