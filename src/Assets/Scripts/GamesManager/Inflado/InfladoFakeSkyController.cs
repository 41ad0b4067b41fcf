/*
 * Scrolls this object's material texture vertically while active, wrapping the offset to stay
 * within 0 to 1. Activate sets the speed to zero, waits a fixed time, then restores the original
 * speed. While under startDelay seconds have passed since Activate, the restored speed is scaled
 * by that elapsed fraction.
 */
using UnityEngine;
using System.Collections;

public class InfladoFakeSkyControler : MonoBehaviour 
{
	public float offsetSpeed;
	public float startDelay = 1.5f;
	
	private float currentOffset = 1f;
	private bool moving = false;
	
	void Update() 
	{
		if (!moving) return;
		
		currentOffset -= Time.deltaTime * offsetSpeed;
		// Wraps a negative offset back toward 1, e.g. -0.1 becomes 0.9, so the texture keeps
		// scrolling seamlessly.
		currentOffset = (currentOffset>0)?currentOffset:1f+currentOffset;
		gameObject.renderer.material.mainTextureOffset = new Vector2(0, currentOffset);
	}
	
	public void Activate()
	{
		moving = true;
		StartCoroutine(StartMovement());
	}

	public void Deactivate()
	{
		moving = false;
	}

	IEnumerator StartMovement()
	{
		float originaldv = offsetSpeed;
		var dbg = Time.time;
		offsetSpeed = 0;
		
		//beginning delay
		yield return new WaitForSeconds(1.6f);
		
		//movement acceleration
		while(Time.time < dbg + startDelay)
		{
			offsetSpeed = originaldv * (Time.time - dbg) / startDelay;
			yield return new WaitForEndOfFrame();
		}
		offsetSpeed = originaldv;
	}
}
