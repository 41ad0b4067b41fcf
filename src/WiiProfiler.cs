/*
 * Stays alive across scene loads, turns WiiPerf on, and shows its bars plus a text readout that
 * buttons One and Two held together toggle. Update polls remote 0 and splits the time since the
 * last TitleScreen load into hours, minutes and seconds; OnGUI draws memory, heap, level name, the
 * variableGlobal flag and that zero-padded time.
 */
using UnityEngine;

//enables wiiperf and shows its data on screen

public class WiiProfiler : MonoBehaviour
{
	public bool visible; //if true, the bars will be rendered
	
	/// <summary>
	/// Latch so holding both buttons flips visible once; it clears only after both are released.
	/// </summary>
	private bool barsUpdated;
	private WiiRemote remote; //holds the remote state if controller if connected
	
	public bool variableGlobal = false;
	
	
	string curLevel = "none";
	/// <summary>
	/// Reset only when TitleScreen loads; until then elapsed time counts from game start.
	/// </summary>
	float initialTimeWhenTheScenceStarts = 0f;
	float timeSinceStartScene = 0f;
	
	
	float hoursts = 0;
	float minutetos = 0;
	float secondos = 0;
	
	string sHours = "00";
	string sMinutes = "00";
	string sSeconds = "00";
	
	int scaletion = 1; 
				
	
	void Start()
	{
		DontDestroyOnLoad(gameObject);//dont allow us to be destroyed!
		WiiPerf.Enable( true );
	}
	
	
	void OnLevelWasLoaded(int loadedLevel)
	{
		curLevel = Application.loadedLevelName;
		if (curLevel == "TitleScreen")
		{
			initialTimeWhenTheScenceStarts = Time.time;
			timeSinceStartScene = 0f;
		}
	}
	
	void Update()
	{
		remote = WiiInput.GetControllerState( 0 );
		if (remote.GetButton( WiiButton.One ) && remote.GetButton( WiiButton.Two ) && !barsUpdated)
		{
			barsUpdated = true;
			visible = !visible;
		}
		if (!remote.GetButton( WiiButton.One ) && !remote.GetButton( WiiButton.Two ))
		{
			barsUpdated = false;
		}
		
		timeSinceStartScene = Time.time - initialTimeWhenTheScenceStarts;
		
		if(timeSinceStartScene > 0)
		{
			// Example: 3725 s gives 1 hour, 3725 % 3600 = 125 so 2 minutes, and 125 % 60 = 5
			// seconds.
			hoursts = Mathf.Floor(timeSinceStartScene / 3600);
			minutetos = Mathf.Floor(timeSinceStartScene % 3600/60);
			secondos = Mathf.Floor(timeSinceStartScene % 3600%60);
		}
		
	}
	
	void OnGUI()
	{
		// Passed every frame so the bars hide as well as show.
		WiiPerf.DisplayBars( visible );
		WiiPerf.DisplayMemoryBars(visible);
		if (visible)
		{
			
			
			GUILayout.Label( "WIIPERF DATA" );
			
			GUILayout.Label( " " );
			
			GUILayout.Label( " " );
			
			GUILayout.Label( "MEM1 : " + WiiPerf.Memory1Allocated() + " / " + WiiPerf.Memory1Total() );
			GUILayout.Label( "MEM2 : " + WiiPerf.Memory2Allocated() + " / " + WiiPerf.Memory2Total() );
			
			GUILayout.Label( "GC Heap: " + WiiPerf.gcHeapUsedSize + " / " + WiiPerf.gcHeapSize);
			
			GUILayout.Label("CURRENT LEVEL: " + curLevel);
			if (variableGlobal)
			{
				GUILayout.Label("EXECUTE AFFIRMATIVE");
			}
			else
			{
				GUILayout.Label("EXECUTE NEGATIVE");
			}
			//time
			
			sHours = hoursts < 10 ? "0" + hoursts.ToString() : hoursts.ToString();
			// Pads single digits, e.g. 5 becomes "05"; larger values print unchanged.
			sMinutes = minutetos < 10 ? "0" + minutetos.ToString() : minutetos.ToString();
			sSeconds = secondos < 10 ? "0" + secondos.ToString() : secondos.ToString();
			GUILayout.Label("TIME: "+ sHours + ":" + sMinutes + ":" + sSeconds);
		}
	}
}
