/*
 * Every frame, sets this object's x position and its x and z scale from the console aspect-ratio
 * setting, keeping y position, z position and y scale as they are; 4:3 uses xPos and xScale.
 */
using UnityEngine;

public class CommonButtonAutoSize : MonoBehaviour
{
		public float xPos, xPosWide, xScale, yScale, xWideSquared;
		public bool isSquared;
		private float sH, sW;
		private float res;

		private void Update ()
		{
	
				sH = Screen.height;
				sW = Screen.width;
	
				res = sH / sW;
	
				if (WiiConsoleSettings.aspectRatio == WiiConsoleSettings.AspectRatio._4_3) {
						transform.position = new Vector3 (xPos, transform.position.y, transform.position.z);
						transform.localScale = new Vector3 (xScale, 1, yScale);
				} else {
						transform.position = new Vector3 (xPosWide, transform.position.y, transform.position.z);
						// In the wide layout, isSquared false gives x the yScale value, so x and z
						// match; isSquared true gives x the value of xWideSquared.
						if (!isSquared) {
								transform.localScale = new Vector3 (yScale, 1, yScale);
						} else {
								transform.localScale = new Vector3 (xWideSquared, 1, yScale);
						}
				}
	
	
	
		}


}
