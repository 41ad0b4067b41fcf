/*
 * Runs a brief spark effect. The object's scale grows by 0.01 per frame for 0.1 seconds, then
 * shrinks by 0.01 per frame for another 0.1 seconds before the object is destroyed. The change is
 * per frame, so the final size depends on the frame rate, and frames with zero deltaTime are
 * skipped.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Dardos/DardosSparkFX")]
public class DardosDartSparkFX : MonoBehaviour
{
	private bool growing;
	private float xScale;

	void Start ()
	{
		StartCoroutine("DoFX");		
	}
	
	void Update ()
	{
		if(Time.deltaTime <= 0)
			return;
			
		if(growing)
			transform.localScale += new Vector3(0.01f, 0.01f, 0.01f);
		else
			transform.localScale -= new Vector3(0.01f, 0.01f, 0.01f);
	}
	
	IEnumerator DoFX () {
		growing = true;
		yield return new WaitForSeconds(0.1f);	
		growing = false;
		StartCoroutine("WaitAndDestroy");
		yield return 0;
	}
	
	IEnumerator WaitAndDestroy (){
		yield return new WaitForSeconds(0.1f);	
		Destroy(this.gameObject);
		yield return 0;
	}
}
