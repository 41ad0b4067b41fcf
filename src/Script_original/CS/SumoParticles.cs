/*
 * Each late update turns this object to face the object tagged "Target", which is looked up once
 * in Start.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Sumo/SumoParticles")]
public class SumoParticles : MonoBehaviour {
	
	GameObject target;
	Transform optionalCamera;
	void Start(){
		target = GameObject.FindWithTag("Target");
		optionalCamera = target.transform;
	}
	void LateUpdate(){
	transform.LookAt(optionalCamera);
	}
}
