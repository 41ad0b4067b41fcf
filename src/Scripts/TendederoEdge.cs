/*
 * A trigger that makes any TendederoPrefab entering it destroy itself.
 */
using UnityEngine;

public class TendederoEdge : MonoBehaviour 
{
	void OnTriggerEnter (Collider colliderInfo)
	{
		if (colliderInfo.GetComponent(typeof(TendederoPrefab)))  
		{ 
			(colliderInfo.GetComponent(typeof(TendederoPrefab)) as TendederoPrefab).SelftDestruct();
		}
	}
}
