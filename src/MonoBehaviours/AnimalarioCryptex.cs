using UnityEngine;

// One ring (head, body or tail) of a player's cryptex; its angle is compared with the main cryptex.
public class AnimalarioCryptex : MonoBehaviour {
	
	[HideInInspector] public AnimalarioPlayer currentPlayer;
	[HideInInspector] public AnimalarioManager manager;
	[HideInInspector] public Vector3 currentAngle = Vector3.zero;
	
	void Update()
	{
		currentAngle = transform.localEulerAngles;
	}
}
