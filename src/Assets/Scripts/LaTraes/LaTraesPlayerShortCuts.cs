/*
 * Data-only component on a character model. LaTraesVengala reads its vengala transform as the
 * point where the flare sits.
 */
using UnityEngine;

public class LaTraesPlayerShortCuts : MonoBehaviour {

	public Transform vengala;
	public Transform body;
	
	public Material burnedMaterial;
	
	public AudioClip[] laugh;
	public AudioClip[] hurt;
	public AudioClip[] sad;
	public AudioClip[] hop;	

	void Start () {
	

	}

	void Update () {
	

	}
}
