/*
 * Swaps the MeshFilter's mesh between meshArray entries 0 and 1 every time frecuence seconds pass,
 * so the object shows a two-frame animation.
 */
using UnityEngine;

public class GlobosAnimationMesh : MonoBehaviour
{
	public Mesh[] meshArray;
	public int numMesh;
	public float frecuence;
	
	// PRIVATE MEMBERS //
	
	private float timeInitial;
	private float timeLapse;
	private MeshFilter meshFilter;
	
	// CONSTRUCTOR METHOD //
	
	public GlobosAnimationMesh()
	{
	}
	
	// PRIVATE METHODS //
	
	void Start()
	{
		timeInitial = Time.time;
		meshFilter = GetComponent(typeof(MeshFilter)) as MeshFilter;
	}
	
	void Update()
	{
		timeLapse = Time.time - timeInitial;
		
		if(timeLapse >= frecuence)
		{
			timeInitial = Time.time;
			
			// Toggles between 1 and 0; any other starting value of numMesh goes to 1 first.
			if(numMesh == 1)
			{
				numMesh = 0;
			}
			else
			{
				numMesh = 1;
			}
			
			meshFilter.mesh = meshArray[numMesh];
		}
	}
}
