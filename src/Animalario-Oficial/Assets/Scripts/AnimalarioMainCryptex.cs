/*
 * Six-faced wheel turned around its local up axis. Start spaces six face angles 60 degrees apart
 * and snaps to one at random. The movement coroutines turn it a given number of faces in timed
 * steps while isMoving is set, and Update mirrors the rotation into currentAngle so the manager
 * can compare wheels.
 */
using UnityEngine;
using System.Collections;

public class AnimalarioMainCryptex : MonoBehaviour
{
	public Texture texturePack1;
	public Texture texturePack2;
	
	[HideInInspector]
	public AnimalarioManager manager;

	[HideInInspector]
	public float currentFace;
	public bool isMoving;

	[HideInInspector]
	public float[] faces = new float[6];
	[HideInInspector]
	public Vector3 currentAngle = Vector3.zero;

	[HideInInspector]
	public float cryptexSpeed = 30f;

	void Start ()
	{
		// Starting at -30 and adding 60 before each store gives faces of 30, 90, 150, 210, 270 and
		// 330 degrees.
		float angle = -30;
		for(int i = 0; i < faces.Length; i++)
		{
			angle += 60; 
			faces[i] = angle;
		}
		RandomMovement();
	}
	
	void Update ()
	{
		currentAngle = transform.localEulerAngles;
	}

	public void RandomMovement()
	{
		int randomFace = Random.Range(0, 6);
		
		transform.localEulerAngles = new Vector3(faces[randomFace], 270f, 270f);
	}

	public int NewFigure()
	{
		int randomFace = Random.Range(0, 6);
		
		currentFace = randomFace;
		transform.localEulerAngles = new Vector3(faces[randomFace], 90f, 90f);

		return randomFace;
	}


	public void MovementUp(int times)
	{
		StartCoroutine(MovementUpCoroutine(times));
	}

	public void MovementDown(int times)
	{
		StartCoroutine(MovementDownCoroutine(times));
	}
	
	IEnumerator MovementUpCoroutine(int times)
	{
		// A call made while a turn is still running ends at once without rotating the wheel.
		if(!isMoving)
		{
			isMoving = true;
			for(int i = 0; i < times; i++)
			{
				// At the default speed of 30, each face takes two 30-degree steps 0.2 s apart, so
				// one face takes 0.4 s.
				for(int j = 0; j < 60/cryptexSpeed; j++)
				{
					yield return new WaitForSeconds(0.2f);
					transform.Rotate(Vector3.up*cryptexSpeed);
				}
			}//end for times
			
			isMoving = false;
		}// end if iS
	}
	
	IEnumerator MovementDownCoroutine(int times)
	{
		if(!isMoving)
		{
			isMoving = true;
			for(int i = 0; i < times; i++)
			{
				for(int j = 0; j < 60/cryptexSpeed; j++)
				{
					yield return new WaitForSeconds(0.2f);
					transform.Rotate(Vector3.down*cryptexSpeed);
				}
			}//end for times
			
			isMoving = false;
		}// end if iS
	}


}
