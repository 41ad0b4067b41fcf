/*
 * While activated, spins rotationPoint about its z-axis at boardSpeed degrees per second. Any
 * colliding object must carry a DardosDart, which the collision deactivates.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Dardos/DardosBoard")]
public class DardosBoard : MonoBehaviour
{
	public float boardSpeed = -10;
	public Transform rotationPoint;
	public AudioClip snd_dardos_board;
	private bool Active = false;
	private AudioSource boardSound;
		
	void Update ()
	{
		if(Active)
		{	
			rotationPoint.Rotate(0,0,Time.deltaTime * boardSpeed);
		}	
	}

	void OnCollisionEnter(Collision collision)
	{
		DardosDart DartState = (DardosDart) collision.gameObject.GetComponent(typeof(DardosDart));
		DartState.Deactivate();
	}
	
	public void Activate(bool setState)
	{
		Active = setState;
	}	
}
