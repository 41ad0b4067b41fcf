/*
 * Destroys the object assigned as parent when SelftDestruct is called.
 */
using UnityEngine;

public class TendederoPrefab : MonoBehaviour
{
	public Transform parent;

	public void SelftDestruct()
	{
		Destroy(this.parent.gameObject);
	}
}
