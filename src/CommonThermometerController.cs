/*
 * Slides an indicator along its local z to show a level from 0 to 100. The range starts at the z
 * it had at Start and ends 1.48 units above it.
 */
using UnityEngine;

public class CommonThermometerController : MonoBehaviour {

	public Transform myIndicator;
	private float initialH;
	private float medidorBarHeight;

	// Use this for initialization
	void Start () {
		initialH		= myIndicator.transform.localPosition.z;
		medidorBarHeight	=	1.48f;
	}

	public void DoUpdateLevel(float barLevel) {
		barLevel = (barLevel <= 0) ? 0 : (barLevel > 100) ? 100 : barLevel;
		// A level of 50 puts the indicator at initialH + 0.74.
		myIndicator.transform.localPosition	= new Vector3(myIndicator.transform.localPosition.x, myIndicator.transform.localPosition.y, initialH+barLevel*medidorBarHeight/100f);
	}
}
