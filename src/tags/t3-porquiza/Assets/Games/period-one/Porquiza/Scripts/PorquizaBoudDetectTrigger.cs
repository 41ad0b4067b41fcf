/*
 * Sets a pig's crash flag while it is inside this trigger and clears it when it leaves. Only
 * colliders tagged "Target" are treated as pigs.
 */
using UnityEngine;

[AddComponentMenu ("Scripts/Porquiza/PorquizaBoudDetectTrigger")]
public class PorquizaBoudDetectTrigger: MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag ("Target")) {
			PorquizaPigController pig = (PorquizaPigController) other.GetComponent(typeof(PorquizaPigController));
			pig.crash = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.CompareTag ("Target")) {
			PorquizaPigController pig = (PorquizaPigController) other.GetComponent(typeof(PorquizaPigController));
			pig.crash = false;
		}
	}
}
