/*
 * After an intro tween, moves the camera along movementDirection and tilts it toward its initial
 * up vector as the players gather near scenarioCenter. Update measures how far the farthest player
 * is, and FixedUpdate slides the camera toward the matching offset at constant speed. Nothing runs
 * until Initialize sets isActive.
 */
using UnityEngine;
using System.Collections;

public class PorquizaCameraController: MonoBehaviour
{
	public Transform playerHolder;
	
	public float speed;
	public float maxMovement;
	public float maxAngle;
	public Vector3 movementDirection;

	public Vector3 scenarioCenter;
	public float minPlayerDistance;
	public float maxPlayerDistance;
	
	private Vector3 initialPosition, initialForward, initialUp;
	private float playerDistance;
	private float currentMovement;
	private float snapTreshold;
	
	private bool isActive = false;
	
	void Start()
	{
		movementDirection.Normalize();
		initialPosition = transform.position;
		// The snap threshold is one fixed step of travel, so the camera stops once within a single
		// step of its goal instead of jittering around it.
		snapTreshold = speed*Time.fixedDeltaTime;
		StartCoroutine( Initialize() );
	}

	void Update()
	{
		if (!isActive) return;
		
		UpdatePlayerDistance();
	}
	
	void FixedUpdate()
	{
		if (!isActive) return;
		
		// Example: min 2, max 10 and the farthest player at 6 give 0.5, so movement becomes half
		// of maxMovement. Players at maxPlayerDistance bring it to 0.
		float movement = (playerDistance - minPlayerDistance) / (maxPlayerDistance - minPlayerDistance);
		movement = (1 - movement)*maxMovement;
		
		float movementDelta = movement - currentMovement;
		
		if ( Mathf.Abs(movementDelta) <= snapTreshold )
			return;
		
		// Only the sign is kept, so the camera moves at a constant speed rather than easing.
		movementDelta = movementDelta / Mathf.Abs (movementDelta);
		currentMovement += movementDelta * speed * Time.deltaTime;
		
		transform.position = initialPosition + movementDirection*currentMovement;
		// The blend factor grows with the offset. With maxAngle 45 at full offset it is 0.5,
		// halfway between the starting forward and up vectors.
		transform.forward = Vector3.Lerp(initialForward, initialUp, currentMovement/maxMovement*maxAngle/90);
	}
	
	void UpdatePlayerDistance()
	{
		playerDistance = 0;
		
		// Takes the farthest child, then clamps it into [min, max] so the fraction in FixedUpdate
		// stays between 0 and 1.
		for (short i = 0; i < playerHolder.childCount; i++) {
			float distance = Vector3.Distance(scenarioCenter, playerHolder.GetChild(i).transform.position);
			if (distance > playerDistance) playerDistance = distance;
		}
		
		if (playerDistance > maxPlayerDistance)
			playerDistance = maxPlayerDistance;
		if (playerDistance < minPlayerDistance)
			playerDistance = minPlayerDistance;
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(scenarioCenter, minPlayerDistance);
        Gizmos.DrawWireSphere(scenarioCenter, maxPlayerDistance);
   }

/**************** co-routines ****************/
	
	IEnumerator Initialize()
	{
		// wait turns to full
		yield return new WaitForSeconds(1);
		
		// move camera along
		iTween.MoveTo (gameObject, initialPosition, 3f);
   		// The camera eases to a 50-degree pitch. The forward and up baselines are read only after
   		// the 2-second wait that follows.
   		iTween.RotateTo (gameObject, new Vector3 (50, 0, 0), 2f);
		yield return new WaitForSeconds(2);
		
		// initialize state
		initialForward = transform.forward;
		// The tilt in FixedUpdate blends between these captured vectors, so they must be set
		// before isActive turns on.
		initialUp = transform.up;
		isActive = true;
	}
}
