/*
 * Sends AlertOnBecameInvisible to this object and its parents once its renderer goes off-screen.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Avion/Control/BlockInvisible")]
public class BlockInvisible : MonoBehaviour {

	
	private ResetBlock resetBlock;

	
	void Start () {
	}
	
	void OnBecameInvisible()
	{	
		SendMessageUpwards("AlertOnBecameInvisible");	
	}

}
