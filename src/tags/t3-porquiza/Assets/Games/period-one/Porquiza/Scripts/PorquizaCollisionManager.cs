/*
 * Keeps the player and the uncaught pig most recently entering this trigger, and clears either one
 * only when that same object exits. The getters expose them as Transforms, or null.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Porquiza/PorquizaCollisionManager")]
public class PorquizaCollisionManager: MonoBehaviour
{
	
	public GameObject playerTarget;
	public GameObject pigTarget;
	
	void OnTriggerEnter(Collider other)
	{
		GameObject o = other.gameObject;
		
		if ( o.CompareTag("Player") )
		{
			playerTarget = o;
		}
		
		if ( o.CompareTag("Target") )
		{
			PorquizaPigController pig = other.GetComponent(typeof(PorquizaPigController)) as PorquizaPigController;
			
			// A pig counts only if it is not yet caught when it enters; its state is not checked
			// again later.
			if ( pig && !pig.IsCaught() )
			{
				pigTarget = o;
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		// Exit compares by reference, so an older object leaving does not clear a newer target.
		if ( other.gameObject == playerTarget )
		{
			playerTarget = null;
		}
		
		if ( other.gameObject == pigTarget )
		{
			pigTarget = null;
		}
	}
	
	
	
	public Transform GetPlayerTarget()
	{
		if (playerTarget)
			return playerTarget.transform;
		
		return null;
	}
	
	public Transform GetPigTarget()
	{
		if (pigTarget)
		{
			return pigTarget.transform;
		}
		
		return null;
	}
}
