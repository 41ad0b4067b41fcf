using UnityEngine;


//This serves to perform a Zoom Out over the whole horizontal lane
//Attach this class to the GameState

[AddComponentMenu("Scripts/Vacas/Vacas Zoom Out")]
public class VacasCameraZoomOut : MonoBehaviour
{
	public GameObject gameState; //The GameState game object
	public float yRate;
	public float zRate;

	
	private Vector3 originalPos;
	private Vector3 currentPos;
	public VacasGameState vacasGameState;
	
	private Vector3 initialPos;
	void Awake()
	{
		StartValues();
	}

	void StartValues()
	{
		initialPos=originalPos;
	}
	
	/* Called once per frame */
	void Update()
	{
		if (Time.timeScale != 0)
		{
			currentPos = transform.position;
			
			// Whenever state is 4, the reference position is reset from originalPos.
			if(vacasGameState.state == 4)
			{
				StartValues();
			}
			//Limit
			if(currentPos.y > 3.89f)
				return;
			
			// Each unpaused frame inside this area raises the camera by yRate and pulls it in by
			// zRate, until y passes 3.89.
			if((currentPos.x > initialPos.x && currentPos.x < 4f && currentPos.y < 4.5f && currentPos.z > 6f))
			{
				currentPos.y += yRate;
				currentPos.z -= zRate;
				transform.position = currentPos;
				initialPos = currentPos;
			}
		}
	}
}
