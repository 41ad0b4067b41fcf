using UnityEngine;

//This serves to move the camera forward
//Attach it to the Camera

[AddComponentMenu("Scripts/Vacas/Vacas Camera")]
public class VacasCamera : MonoBehaviour
{
	private Vector3 originalPos;
	private Vector3 finalPos;
	private bool stop;
	private float finishPos = 0;
	public float speedFactor;
	
	/* Stores the initial position of the camera */
	void Awake()
	{
		originalPos = transform.position;
	}
	
	/* Called once per frame */
	void Update()
	{
		/* begin stop if the flag is true and you are at the final position */
		if (stop)
		{
			// Only stops after SetFinishPos has set the flag and the camera has passed finishPos.
			if (transform.position.x > finishPos)
			{
				finishPos = 0;
				enabled = false;
			}
		}
		/* end stop if the flag is true and you are at the final position */
		if(Time.timeScale != 0) {
			/* The speed is redefined to avoid camera glitches */
			transform.Translate((5.6f + speedFactor)*Time.deltaTime, 0, 0);
		}
	}
	
	/* Resets the camera at the initial position */
	public void ReStart()
	{
		// Only moves the camera back; a stopped camera stays disabled until it is enabled again.
		transform.position = originalPos;
	}
	
	/* stop camera in a final position */
	public void SetFinishPos(float pos)
	{
		finishPos = pos;
		stop = true;
	}
}
