/*
 * Moves the camera in and out along its own forward axis based on how far the farthest player
 * stands from sceneCenter. After an intro tween, Update recomputes the zoom target and FixedUpdate
 * eases toward it at zoomSpeed.
 */
using UnityEngine;
using System.Collections;

public class PinataCameraController : MonoBehaviour
{
	public Transform playerHolder;
	public Vector3 sceneCenter;
	public float zoomSpeed;
	public float maxZoom;
	public float minPlayerDistance;
	public float maxPlayerDistance;
	
	private float zoomTreshold = 0.01f;

	private Vector3 initialPosition;
	private float targetZoom;
	private float currentZoom;
	private bool isActive;
	
	void Start()
	{
		// A 4:3 screen gets a narrower field of view than any other ratio.
		if(WiiConsoleSettings.aspectRatio == WiiConsoleSettings.AspectRatio.Ratio4_3)
		{
			Camera.mainCamera.fieldOfView = 40;
		}
		else
		{
			Camera.mainCamera.fieldOfView = 50;
		}
		playerHolder = GameObject.Find("/Players").transform;

		currentZoom = 0;
		initialPosition = transform.localPosition;
		StartCoroutine(Initialize());
	}
	
	void Update()
	{
		if(!isActive)
			return;
			
		GetMaxPlayerDistance();
	}

	void FixedUpdate()
	{
		if(Mathf.Abs(currentZoom - targetZoom) < zoomTreshold)
			return;
		
		// Steps toward the target by zoomSpeed per second and stops once it is within zoomTreshold
		// of it.
		if(targetZoom > currentZoom)
			currentZoom += Time.deltaTime * zoomSpeed;
		else
			currentZoom -= Time.deltaTime * zoomSpeed;
			
		Vector3 newPosition = initialPosition + currentZoom * transform.forward;
		transform.localPosition = newPosition;
	}

	void GetMaxPlayerDistance()
	{
		float curMax = 0;
		for(short i = 0; i < playerHolder.childCount; i++)
		{
			float curDistance = Vector3.Distance(playerHolder.GetChild(i).transform.position, sceneCenter);
			if(curDistance > curMax)
				curMax = curDistance;
		}
		
		curMax = curMax < minPlayerDistance ? minPlayerDistance :
				(curMax  > maxPlayerDistance ? maxPlayerDistance : curMax);
		
		// The clamped distance maps linearly to zoom. With min 2, max 10, maxZoom 5 and the
		// farthest player at 4, targetZoom is (1 − 2/8) × 5 = 3.75. Players at or inside min give
		// the full maxZoom, and players at or beyond max give 0.
		targetZoom = 1 - (curMax - minPlayerDistance) / (maxPlayerDistance - minPlayerDistance);
		targetZoom *= maxZoom;
	}

	IEnumerator Initialize()
	{
		yield return new WaitForSeconds(1.0f);
		
		iTween.MoveTo(gameObject, initialPosition, 3.0f);
		iTween.RotateTo(gameObject, new Vector3(26f, 0,0), 2.0f);
		yield return new WaitForSeconds(2.0f);
		
		// Until this point targetZoom stays 0, so FixedUpdate leaves the tweened position alone.
		isActive = true;
	}
}
