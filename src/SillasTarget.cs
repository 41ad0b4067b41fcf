/*
 * Places this marker just above the player each frame, and hides its mesh while that player's
 * SillasPlayer direction is reversed.
 */
using UnityEngine;

public class SillasTarget : MonoBehaviour {
	public Transform player;
	private Vector3 tempPlayer;
	private SillasPlayer myPlayer;
	// Use this for initialization
	void Start () {
		myPlayer = player.gameObject.GetComponent(typeof(SillasPlayer)) as SillasPlayer;
	}
	
	// Update is called once per frame
	void Update () {
		tempPlayer = player.position;
		tempPlayer.y += 0.05f;
		transform.position = tempPlayer;
		// direction is -1 only from when VerifyHypno finds a nearby hypno until RestoreDirection
		// runs.
		if(myPlayer.direction == -1)
			((MeshRenderer)GetComponentInChildren(typeof(MeshRenderer))).enabled = false;
		else
			((MeshRenderer)GetComponentInChildren(typeof(MeshRenderer))).enabled = true;
	}
}
