using UnityEngine;
using System.Collections;

/// <summary>
/// Lights one of four child tubes at a time, switching at intervals that shrink from
/// startChangeTime to finalChangeTime as the game goes on.
/// </summary>
public class GlobosActivateTube : MonoBehaviour 
{
	// velocity of change of pipe
	public static float startChangeTime = 8.0f;
	public static float finalChangeTime = 3.0f;
	
	private float currentChangeTime;
	
	private GlobosTarget[] globosTarget;
	
	// time where is activated the tube
	private float timeInitial;
	// tube time
	private float timeLapse;
	
	//number of columns
	private int countTubeColumn;
	
	// index of the current tube
	public int currentSelectedTube;	
	// index of the previous tube
	private int antCurrentSelectedTube;

	
	IEnumerator Start() 
	{
		// Waits one frame before looking up the child tubes.
		yield return 0;
		
		countTubeColumn = 4;
		
		globosTarget = new GlobosTarget[countTubeColumn];

		// Counts from 1 because the children are named Tube1 to Tube4.
		for(int i = 1; i <= countTubeColumn; i++)
		{					
			// save a pointer to the script GlobosTarget that is to column has
			globosTarget[i-1] = transform.Find("Tube" + i).GetComponent(typeof(GlobosTarget)) as GlobosTarget;	
	
			// initialize with disabled column
			globosTarget[i-1].DisabledTube();
		}

		currentSelectedTube = -1;
		antCurrentSelectedTube = -1;
		
		// save initial time for columns
		timeInitial = Time.time;
		
		// SelectRandomTube for initial run 
		SelectRandomTube();
		
		// change initial time for columns
		currentChangeTime = startChangeTime;
	}
	
	void Update () 
	{	
		if(GlobosGameState.current.globosState == GlobosState.Playing)
		{
			// check time 
			timeLapse = Time.time - timeInitial;
	
			// Select a random tube when the time to change has expired
			if(timeLapse >= currentChangeTime)
			{
				// save initial time for columns
				timeInitial = Time.time;
				
				// calculate change of time for columns
				CalculateChangeTime();
				
				// select a random tube
				SelectRandomTube();
			}
		}
	}
	
	/// <summary>
	/// The loop redraws until the pick differs from the previous tube, so countTubeColumn must be
	/// at least 2. Both indices start at -1, so the first call always draws.
	/// </summary>
	void SelectRandomTube()
	{
		// if currentColumnSelected is not -1, disabled column
		if(currentSelectedTube != -1)
			globosTarget[currentSelectedTube].DisabledTube();
		
		// random select column
		while(currentSelectedTube == antCurrentSelectedTube)
			currentSelectedTube = Random.Range(0, countTubeColumn);
		
		// change the current column in old
		antCurrentSelectedTube = currentSelectedTube;
		
		// enabled current column
		globosTarget[currentSelectedTube].EnabledTube();
	}

	/// <summary>
	/// Lerp clamps the factor to 0..1; with 8 and 3 seconds, a normalized time of 0.5 gives 5.5
	/// seconds.
	/// </summary>
	void CalculateChangeTime()
	{
		// velocity of change of pipe
		currentChangeTime = Mathf.Lerp(startChangeTime, finalChangeTime, GlobosGameHud.normalizedGameTime);
	}
}
