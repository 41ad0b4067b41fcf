/*
 * Destroys its own GameObject once the length of its local scale vector exceeds 5.
 */
using UnityEngine;

public class GlobosBallon : MonoBehaviour
{
	public int maxSize = 5;
	
	// CONSTRUCTOR METHOD //
	
	public GlobosBallon()
	{
	}
	
	// PRIVATE METHODS //
	
	void Update()
	{
		if(transform.localScale.magnitude > 5)
		{
			Destroy(gameObject);
		}
	}
}
