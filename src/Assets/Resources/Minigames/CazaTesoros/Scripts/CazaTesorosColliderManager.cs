/*
 * Tracks the dig hole and the player currently inside this trigger; UpdateTexture swaps the hole's
 * material to show how far it has been dug.
 */
using UnityEngine;

public class CazaTesorosColliderManager : MonoBehaviour {
	
	[HideInInspector]
	public CazaTesorosHole	objCazaTesorosHole;
	public	GameObject		digTarget;
	public	GameObject		playerTarget;
	[HideInInspector]
	public bool				isEnabledHole = true;
	
	public Material[]		MaterialDig = new Material[3];

	public int 				tunDistanceToPlay;
	
	// Use this for initialization
	void Start ()
	{
		// Overrides any inspector value with 15.
		tunDistanceToPlay = 15;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag =="Card")
		{
			// A Card-tagged collider must carry CazaTesorosHole. Entering a disabled hole clears
			// digTarget.
			objCazaTesorosHole 	= (CazaTesorosHole)other.GetComponent(typeof(CazaTesorosHole));
			isEnabledHole		= objCazaTesorosHole.enabledHole;
			if(isEnabledHole)
			{
				digTarget 	= other.gameObject;
			}
			else
			{
				digTarget = null;
			}
		}
		if(other.tag =="Player")
		{
			playerTarget = other.gameObject;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject == digTarget)
		{
			digTarget = null;
		}
		if(other.gameObject == playerTarget)
		{
			playerTarget = null;
		}
	}
	public void UpdateTexture()
	{
		// States 1 to 3 select MaterialDig[0] to [2], and any other state leaves the material
		// unchanged. objCazaTesorosHole keeps the last card that entered, so it is read only while
		// digTarget is set.
		if(digTarget!= null && objCazaTesorosHole.stateOfHole < 4)
		{
			switch(objCazaTesorosHole.stateOfHole)
			{
			case 1: digTarget.transform.renderer.sharedMaterial = MaterialDig[0]; break;
			case 2: digTarget.transform.renderer.sharedMaterial = MaterialDig[1]; break;
			case 3: digTarget.transform.renderer.sharedMaterial = MaterialDig[2]; break;
			}

		}
	}
}
