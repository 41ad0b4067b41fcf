using UnityEngine;

[RequireComponent (typeof (CharacterController))]
public class PinataMoveController : MonoBehaviour
{
	CharacterController charController;
	
	// Animation
	Animation animationController;
	/// <summary>
	/// Index 0 is used when standing still, 1 when walking and 2 while snapping.
	/// </summary>
	string[] animations = new string[]{"Idle", "Run", "Left", "Right"};
	
	// Snap
	Vector3 snapTarget;
	bool snapping;
	
	public float movementSpeed = 3.0f;
	public float rotationSpeed = 10f;
	
	void Start ()
	{
		charController = gameObject.GetComponent(typeof(CharacterController)) as CharacterController;
		animationController = gameObject.GetComponentInChildren(typeof(Animation)) as Animation;
	}
	
	/// <summary>
	/// A zero direction only plays Idle. The character is neither moved nor turned.
	/// </summary>
	public void Move(Vector3 direction)
	{
		// Basic not moving...
		if(Vector3.Magnitude(direction) <= 0)
		{
			animationController.CrossFade(animations[0], 0.2f);
			return;
		}
		
		// Basic move
		charController.Move(direction * movementSpeed * Time.deltaTime);
		
		// Snap...
		if(snapping)
		{
			// While snapping, the character faces the target at once instead of turning gradually.
			animationController.CrossFade(animations[2], 0.2f);
			
			// Actualizamos rotacion en base a la nueva direccion, para saber hacia donde mirar...
			Vector3 snapForward = snapTarget - transform.position;
			
			// Mirar hacia el objetivo...
			if(Vector3.Magnitude(snapForward) > 0)
				transform.forward = snapForward;	// Poner direccion completa!
		}
		else	// Caminar
		{
			// Animations
			animationController.CrossFade(animations[1], 0.2f);
			
			// Actualizamos rotacion en base a la nueva direccion, para saber hacia donde mirar...
			transform.forward = Vector3.Slerp(transform.forward, direction, rotationSpeed/100);
		}
	}
	
	public void SnapTo(Vector3 snapHere)
	{
		snapTarget = snapHere;
		snapping = true;
	}
	
	public void StopSnap()
	{
		snapping = false;
	}
	
}	// PinataMoveController
