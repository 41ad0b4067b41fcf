/*
 * Pulses the material's grey level: each unpaused frame it moves by speedRate, turning down above
 * 0.5 and up below 0.1.
 */
using UnityEngine;

public class PozoleLightsBehavior : MonoBehaviour
{
	public float speedRate = 0.005f;
	private float speed = 0.2f;
	private float direction = 1.0f;

	void Update ()
	{
		if(Time.timeScale != 0){
			speed += speedRate*direction;
			Color color = new Color(speed,speed,speed,1);
			renderer.material.color = color;
			if(speed > .5f)
				direction = -1.0f;
			if(speed < .1f)
				direction = 1.0f;
		}
	}
}
