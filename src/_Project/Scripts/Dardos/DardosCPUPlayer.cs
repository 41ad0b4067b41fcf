/*
 * Drives a computer dart player through the shared cursor. setPlayer must run before Start,
 * because Start draws random start and target points from boardLimit. Start also marks this player
 * as non-human on CommonRemoteControl. Each frame a timer advances: for playerSpeed seconds the
 * cursor slides toward the target, and after playerThrow more seconds a dart is thrown through
 * DardosPlayer. The target then becomes the new origin and a fresh target is drawn.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Dardos/DardosCPUPlayer")]
public class DardosCPUPlayer : MonoBehaviour {

	public int playerNumber;
	private float playerSpeed;
	private float playerThrow;
	private float[] currentPoint = new float[2];
	private float[] targetPoint = new float[2];
	private float[] originalPoint = new float[2];
	private float CurrentTime;
	private Vector2 boardLimit;
	private float defaultForce;
	private CommonRemoteControl commonRemote;
	
	void Start () {
		//Select new random point
		currentPoint[0] = boardLimit.x + Random.value*boardLimit.y;
		currentPoint[1] = boardLimit.x + Random.value*boardLimit.y;
		originalPoint[0] = currentPoint[0];
		originalPoint[1] = currentPoint[1];
		//Select new target
		targetPoint[0] = boardLimit.x + Random.value*boardLimit.y;
		targetPoint[1] = boardLimit.x + Random.value*boardLimit.y;
		//set commonremote
		commonRemote = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		commonRemote.humanPlayer[playerNumber] = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		//If the movement was set to Zero, leave
		if(Time.deltaTime <= 0)
			return;

		//Increment time
		CurrentTime += Time.deltaTime;
		
		//---- Fase 0 - Moving to target
		if(CurrentTime < playerSpeed)
		{
			// Porc runs from 0 to 1 over playerSpeed; with playerSpeed 2 and CurrentTime 0.5 it is
			// 0.25, a quarter of the way, plus up to 0.003 of random jitter.
			float Porc = CurrentTime/playerSpeed;
			currentPoint[0] = originalPoint[0] + (Porc*(targetPoint[0]-originalPoint[0]) + (0.003f*Random.value));
			currentPoint[1] = originalPoint[1] + (Porc*(targetPoint[1]-originalPoint[1]) + (0.003f*Random.value));
			float cursorOffset = commonRemote.cursorSize/2;
			// Fractions become pixels with y flipped, so 0.25 on a 480-pixel screen gives 360, and
			// the point is shifted by half the cursor size.
			commonRemote.SetCurrentPosition(playerNumber, new Vector2(Screen.width*currentPoint[0]+cursorOffset, Screen.height-Screen.height*currentPoint[1]-cursorOffset));
		}
		else if(CurrentTime > (playerSpeed + playerThrow))
		{
			// Between playerSpeed and playerSpeed + playerThrow neither branch runs, so the cursor
			// rests on the target before the throw.
			ThrowDart();
			originalPoint[0] = targetPoint[0];
			originalPoint[1] = targetPoint[1];
			//Select new target
			FindBallon();
			CurrentTime = 0;
		}		
	}

	// Select a new target before player throw the dart
	private void FindBallon()
	{
		//Select new random point
		targetPoint[0] = boardLimit.x + Random.value*boardLimit.y;
		targetPoint[1] = boardLimit.x + Random.value*boardLimit.y;
	}

	private void ThrowDart()
	{
		
		// Uses the same y flip as the cursor, but without the cursor offset.
		float YPos = Screen.height-Screen.height*currentPoint[1];;
		
		//Get position to calculate movement direction
		Ray ray = Camera.main.ScreenPointToRay( new Vector3(currentPoint[0] * Screen.width, YPos) );
		
		//Aim Dart
		DardosPlayer DardosDartScript = (DardosPlayer)gameObject.GetComponent(typeof(DardosPlayer));
		
		//Select position with physics
		RaycastHit hit = new RaycastHit();
	     // If the camera ray hits something within 1000 units, the dart is aimed from this object
	     // toward the hit point. Otherwise the camera ray's own direction is used. The ray's
	     // origin stays at the camera.
	     if (Physics.Raycast( ray, out hit, 1000))
	     {
	     	Vector3 Point = hit.point;
	     	Vector3 Dir = new Vector3(Point.x - transform.position.x, hit.point.y - transform.position.y, hit.point.z - transform.position.z);
	     	Dir.Normalize();
	     	ray.direction = Dir;
	     }
		DardosDartScript.ThrowDart(ray, defaultForce);
	}
	
	public void CreateCPUPlayer(float pSpeed, float pThrow)
	{
		playerSpeed = pSpeed;
		playerThrow = pThrow;
	}
	
	public void setPlayer(Vector2 limit, float force)
	{
		boardLimit = limit;
		defaultForce = force;
	}
	
	public void GameFinished()
	{
		// Parks this player's cursor at (0,0) once the game ends.
		commonRemote.SetCurrentPosition(playerNumber, new Vector2(0,0));
		return;
	}
}
