using UnityEngine;

//This class keeps the object looking at the current target of the launcher

public class RalnevexLookAtTarget : MonoBehaviour
{
	public RalnevexLaunchProjectile ralnevexLaunchProjectile;
	public Transform pointMe;
	
	/* Called once per frame */
	void Update()
	{
		if (ralnevexLaunchProjectile != null)
		{
			// Turns toward the launcher's current target each frame, and does nothing while no
			// launcher is set.
			transform.LookAt(ralnevexLaunchProjectile.tempTarget);
		}
	}
}
