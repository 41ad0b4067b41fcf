/*
 * Recomputes each frame a distance figure between this object and the players and stores it in
 * midleDistance.
 */
using UnityEngine;

public class CazaTesorosCam : MonoBehaviour {
	
	public Transform[]	players;
	
	public float midleDistance;
	public float auxDistance;
	
	private float[] distances = new float[4];
	
	public float[] distances2 = new float[4];

	
	// Use this for initialization
	void Start () 
	{
		for(int i= 0; i < players.Length; i++)
		{
			distances[i] = 0;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		for(int i= 0; i < players.Length; i++)
		{
			distances[i] = 0;
		}
		for(int j= 0; j < players.Length; j++)
		{
			for(int i= 0; i< distances.Length; i++)
			{
				// The inner loop adds the same distance four times, so distances2 is 4/3 of it.
				// With four players each 3 away, each distances2 is 4 and midleDistance is 16/4 =
				// 4. More than four players overflows the arrays.
				distances[j] += Vector3.Distance(this.transform.position , players[j].position);
			}
			distances2[j] = distances[j]/3;
		}
		auxDistance = 0;
		for(int i = 0; i < players.Length; i++)
		{
			auxDistance += distances2[i];
		}
		
		midleDistance = auxDistance/4;
	}
}
