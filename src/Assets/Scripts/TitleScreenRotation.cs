/*
 * Each frame, moves this object to one of two local x positions depending on the screen's aspect
 * ratio, and turns it slowly about its local z axis while its renderer is on.
 */
using UnityEngine;

public class TitleScreenRotation : MonoBehaviour {
	
	public float xPos;
	public float xWidePos;
	
	// Update is called once per frame
	void Update () {
		float ratio = (float)Screen.height/Screen.width;
		// The ratio is height over width. For example, 768/1024 = 0.75 picks xPos, and 1080/1920 ≈
		// 0.56 picks xWidePos.
		if(ratio>0.7f){
			transform.localPosition = new Vector3(xPos, transform.localPosition.y ,transform.localPosition.z);
		}else{
			transform.localPosition = new Vector3(xWidePos, transform.localPosition.y ,transform.localPosition.z);
		}
		
		if(renderer.enabled){
			transform.RotateAroundLocal(new Vector3(0,0,1),1*Time.deltaTime);
		}
	}
}
