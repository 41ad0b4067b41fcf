using UnityEngine;
using System.Collections;

public class PanesGameMaster : MonoBehaviour {

	public Material[] gameMasterMaterials;
	public float timeOut = 1.0f;

	Vector3 initialPos = Vector3.zero;

	// Use this for initialization
	void Start () {
		initialPos = this.transform.position;
		// The scene position is kept as the visible spot. The object is parked at the origin while
		// hidden.
		this.transform.position = Vector3.zero;
	}

	public void DoShowGameMaster(bool isHappy){
		//Set Mat
		if(isHappy){
			// Needs at least two materials: index 0 is happy and index 1 is sad.
			this.renderer.material = gameMasterMaterials[0]; //Happy
		}else{
			this.renderer.material = gameMasterMaterials[1]; //Sad
		}
		StartCoroutine(DoShowAndHide());
	}

	IEnumerator DoShowAndHide(){
		this.transform.position = initialPos;
		yield return new WaitForSeconds(timeOut);
		// Move this back to its original pos
		this.transform.position = Vector3.zero;
	}
}
