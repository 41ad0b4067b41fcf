/*
 * Exposes a hand attach point Transform, assigned in the Inspector.
 */
using UnityEngine;

public class PorquizaPlayerShortcuts : MonoBehaviour {

	//Public vars
	public Transform handAttach;
	
}
