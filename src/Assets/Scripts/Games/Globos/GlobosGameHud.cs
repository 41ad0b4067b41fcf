/*
 * Runs the round's HUD. After InitialSecuence, it waits for the HudManager to go idle and then
 * switches the shared GlobosGameState to Playing. It shows the round clock and switches to Finish
 * when timeForRound runs out. GlobosGameState calls FinishHUD on Finish. The next idle HudManager
 * state then schedules EndHUD once, and EndHUD ranks the players by score and sends the results to
 * the tournament or menu manager.
 */
using UnityEngine;

public class GlobosGameHud : MonoBehaviour
{
	// PUBLIC MEMBERS //
	
	public static float normalizedGameTime;
	public HudManager hudManager;
	public CommonHUD  commonHUD;
	public TimerManager timerManager;
	public int timeForRound;		// Tiempo en segundos
	public int timeInitialAlarm;	// El en seg en el que comienza la alarma
	public Texture Retry,Menu;
	public GUISkin Skin;
	
	// PRIVATE MEMBERS //
	
	private float timeInitial;
	private float timeCurrent;
	private float timeLapse;
	private bool  intro;
	/// <summary>
	/// Set by FinishHUD; together with auxBan it lets Update schedule EndHUD.
	/// </summary>
	private bool  ranking;
	/// <summary>
	/// Starts true and is cleared when EndHUD is scheduled, so EndHUD is invoked only once per
	/// round.
	/// </summary>
	private bool  auxBan;
	private GlobosGameState globosGameState;
	private TournamentManager tournamentManager;
	private Menu menuManager;
	
	/// <summary>
	/// Place per player, with 1 as first; EndHUD raises each entry by one for every player with a
	/// strictly higher score.
	/// </summary>
	private byte[] playersPlaces = new byte[] {1,1,1,1};
	
	private string[] textData = new string[] {"","","",""};
	
	// CONSTRUCTOR METHOD //
	
	public GlobosGameHud()
	{
	}
	
	// PRIVATE METHODS //
	
	void Start()
	{
		hudManager 	  = GameObject.Find("HUDManager").GetComponent("HudManager") as HudManager;
		commonHUD     = GameObject.Find("CommonHUD").GetComponent(typeof(CommonHUD)) as CommonHUD;
		timerManager = GameObject.Find("HUDManager").GetComponent(typeof(TimerManager))as TimerManager;
		timeInitial  = Time.time;
		globosGameState = FindObjectOfType(typeof(GlobosGameState)) as GlobosGameState;
		
		intro = false;
		ranking = false;
		auxBan = true;
		
		tournamentManager = FindObjectOfType(typeof(TournamentManager)) as TournamentManager;
		menuManager = FindObjectOfType(typeof(Menu)) as Menu;
	}
	
	void Update()
	{
		if(GlobosGameState.current.globosState == GlobosState.Intro &&
		   hudManager.GetState()== HUDState.Idle && intro)
		{
			intro = false;
			GlobosGameState.current.globosState = GlobosState.Playing;
			EnableHUD();
		}
		
		if(GlobosGameState.current.globosState == GlobosState.Playing)
		{		
			timeCurrent = Time.time;
			timeLapse   = timeCurrent - timeInitial;
			
			if(timeLapse >= timeForRound)
			{
				GlobosGameState.current.globosState = GlobosState.Finish;
			}
			else
			{			
				// Because of the int cast this holds on every frame of that whole second, so the
				// alarm call repeats for about a second.
				if((int)timeLapse == timeInitialAlarm)
				{
					commonHUD.DoAlarmClock( true );
				}
				normalizedGameTime = timeLapse/timeForRound;
				commonHUD.clockPercent = normalizedGameTime;
			}
		}
		if(GlobosGameState.current.globosState == GlobosState.Finish)
		{
			// Desactivamos el reloj
			commonHUD.DoShowClock( false );
		}
	
		// Runs only after FinishHUD set ranking, and only once the HudManager has finished and
		// gone idle.
		if(hudManager.GetState() == HUDState.Idle && ranking && auxBan)
		{
			auxBan = false;
			Invoke("EndHUD",1.5f);
		}
		
	}
	
	public void UpdateScore(int player, int scorePlayer)
	{
		commonHUD.DoUpdateScore(player,scorePlayer);
	}
	
	public void InitialSecuence()
	{
		commonHUD.DoInitializeHUD();
		commonHUD.DoShowPlayer( false );
		commonHUD.DoShowClock( false );
		commonHUD.DoShowGlow( false );
		timeInitial = Time.time;
		
		hudManager.Ready();
		intro = true;
	}
	
	public void EnableHUD()
	{
		timeInitial = Time.time;
		commonHUD.DoShowClock( true );
		commonHUD.DoShowPlayer( true );
		commonHUD.DoShowGlows( true, false );
	}
	
	public void DisableHUD()
	{
		commonHUD.DoShowClock( false );
		commonHUD.DoShowPlayer( false );
		commonHUD.DoShowGlow( false );
	}
	
	public void FinishHUD()
	{
		timeInitial = Time.time;
		hudManager.Finish();
		ranking = true;
		intro = true;
	}
	
		
	public void EndHUD()
	{
		// Scores {3,5,5,1} give places {3,1,1,4}: tied players share a place, and the next place
		// skips one.
		for( int i=0; i<playersPlaces.Length; i++ )
		{
			textData[i] = globosGameState.PlayerScore[i].ToString();
			for( int j = 0; j<playersPlaces.Length; j++ )
			{
				if( globosGameState.PlayerScore[i]> globosGameState.PlayerScore[j] )
				{
					playersPlaces[j]++;
				}
			}
		}
		
		// True sends the results to the tournament manager; false sends them to the menu.
		if(menuManager.GetGameMode() == true)
		{
			tournamentManager.SetResult(textData);
			
			byte[] scoresBytes = new byte[4];
			
		    for(byte i=0;i<4;i++)
		 	{
				tournamentManager.UpdatePlayerPosition(playersPlaces[i],i);
				// Zero-based copy of the place, so place 3 becomes 2.
				scoresBytes[i] = (byte)(playersPlaces[i] - 1);
			}
			
			tournamentManager.UpdateScores(scoresBytes);
		}
		else
		{
			menuManager.SetResult(textData);
			
			for(byte i=0;i<4;i++)
		 	{
				menuManager.UpdatePlayerPosition(playersPlaces[i],i);
			}
		}
		
		hudManager.End();
	}
}
