/*
 * Runs proximity queries from this object to pick an interaction target. Each query first clears
 * and then fills one public field, chickenTarget or playerTarget, so callers read that field right
 * after the call. Distances are measured on the x–z plane, and facing is tested as the angle
 * between this object's forward vector and the direction to the candidate.
 */
using UnityEngine;

public class GallinasColliderManager : MonoBehaviour
{

    [HideInInspector]
    public GameObject playerTarget;
    [HideInInspector]
    public GameObject chickenTarget;
    [HideInInspector]
    public GameObject eggTarget;

	/// <summary>
	/// Looks for a chicken sitting on a slot of an egg other than myEgg. The route is through a
	/// "Goal" object within 2.5 units, then a "Target" chicken within 5 units of this object. It
	/// returns at the first match.
	/// </summary>
	public void DoCheckForChickenProximityOnEgg(GameObject myEgg)
	{
		float minimumDist = 2.5f;
		// Vector3.Angle never exceeds 180, so this passes every direction except exactly
		// backwards.
		float minimumAngle = 180;
		
		chickenTarget = null;

        GameObject[] allTargets = GameObject.FindGameObjectsWithTag("Goal");
		foreach (GameObject target in allTargets) {
			Vector2 myPosition = new Vector2(transform.position.x, transform.position.z);
			Vector2 targetPosition = new Vector2(target.transform.position.x, target.transform.position.z);
			
			if (Vector2.Distance(myPosition, targetPosition) < minimumDist) {
				Vector3 dir =
					new Vector3(target.transform.position.x - transform.position.x, transform.position.y, target.transform.position.z - transform.position.z);
				float angle = Vector3.Angle(transform.forward, dir);
				if(angle < minimumAngle){
	                foreach (GameObject chicken in GameObject.FindGameObjectsWithTag("Target"))
	                {
	                    Vector2 chickenPosition = new Vector2(chicken.transform.position.x, chicken.transform.position.z);
	                    
	                    // Distance is measured from this object, not from the goal, with twice the
	                    // goal radius.
	                    if (Vector2.Distance(myPosition, chickenPosition) < minimumDist*2 && angle < minimumAngle)
	                    {
	                        GallinasChicken tChicken = (GallinasChicken)chicken.GetComponent(typeof(GallinasChicken));
	                        if (tChicken.isOnSlot && tChicken.target != myEgg)
	                        {
	                            chickenTarget = chicken;
	                            return;
	                        }
	                    }
	                }
	            }
	        }
		}
	}
	
	/// <summary>
	/// Picks a chicken that is not caught and not tied to myEgg, within 1.5 units and 90° of
	/// forward. With no early return, the last match in tag-search order wins, not the nearest one.
	/// </summary>
	public void DoCheckForChickenProximity(GameObject myEgg)
	{
		float minimumDist = 1.5f;
		float minimumAngle = 90;
		
		chickenTarget = null;

        GameObject[] allTargets = GameObject.FindGameObjectsWithTag("Target");
        foreach (GameObject chicken in allTargets)
        {
            Vector2 myPosition = new Vector2(transform.position.x, transform.position.z);
            Vector2 targetPosition = new Vector2(chicken.transform.position.x, chicken.transform.position.z);

            if (Vector2.Distance(myPosition, targetPosition) < minimumDist)
            {
                Vector3 dir =
                    new Vector3(chicken.transform.position.x - transform.position.x, transform.position.y, chicken.transform.position.z - transform.position.z);
                float angle = Vector3.Angle(transform.forward, dir);
                if (angle < minimumAngle)
                {
                    GallinasChicken tChicken = (GallinasChicken)chicken.GetComponent(typeof(GallinasChicken));
                    if (!tChicken.getCaught && tChicken.target != myEgg)
                    {
                        chickenTarget = chicken;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same search among "Player" objects: 2 units, 60°, last match wins.
    /// </summary>
    public void DoCheckForPlayerProximity()
    {
        float minimumDist = 2;
        float minimumAngle = 60;

        playerTarget = null;

        GameObject[] allTargets = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in allTargets)
        {
            // This object is skipped if the tag search returns it.
            if (player != gameObject)
            {
                Vector2 myPosition = new Vector2(transform.position.x, transform.position.z);
                Vector2 targetPosition = new Vector2(player.transform.position.x, player.transform.position.z);

                if (Vector2.Distance(myPosition, targetPosition) < minimumDist)
                {
                    Vector3 dir =
                        new Vector3(player.transform.position.x - transform.position.x, player.transform.position.y - transform.position.y, player.transform.position.z - transform.position.z);
                    float angle = Vector3.Angle(transform.forward, dir);
                    if (angle < minimumAngle)
                    {
                        playerTarget = player;
                    }
                }
            }
        }

    }
}
