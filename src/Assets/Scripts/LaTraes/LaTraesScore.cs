/*
 * Scores the flare game from the timer. While time remains, the player whose name matches the
 * flare holder on consecutive frames gains one point per 0.1 s held, and each change of holder
 * spawns the Elipse and Blink effects at the new holder. Once time runs out, the last holder's
 * score is set to zero, and each player's share of the total is scaled into Points out of 1000.
 * Scores go to the HUD every frame.
 */
using UnityEngine;

public class LaTraesScore : MonoBehaviour {
	
	private TimerManager timer;
	
	private GameObject ScoreParticles;
	public float currTime;

	public GameObject Elipse;
	public GameObject Blink;

	public int[] playerScore = new int[4];
	private LaTraesVengala vengala;
		
	private bool warningTimeDone = false;
	private bool timerStart = false;
	
	public float Reloj;
	
	public GUIText Score1;
	public GUIText Score2;
	public GUIText Score3;
	public GUIText Score4;
	
	public 	LaTraesGameState GameState;
	
	private CommonHUD guiHUD;
	public Texture Circulo;
	public Texture[] numbers = new Texture[10];
	public string lastPlayer="";
	
	public float[] Points = new float[4];
	public float CirculoX=1.2f;
	public float delta;

	void Start () {	
		vengala = (LaTraesVengala) GameObject.Find("Props/Vengala").GetComponent(typeof(LaTraesVengala));
		timer = (TimerManager) FindObjectOfType(typeof(TimerManager));
		guiHUD = (CommonHUD)  FindObjectOfType(typeof(CommonHUD));
		lastPlayer =  vengala.Player.name;
	}

	void Update () {
		
		 Reloj = timer.getRemainingTime();
		
		     if(timer.getRemainingTime() > 0) {
				
				 // This is the fraction of time elapsed: with a Limit of 60 and 45 left, it is
				 // 0.25.
				 guiHUD.clockPercent = (timer.Limit - Reloj)/timer.Limit;
				
				 // The alarm starts only once. timerStart records this so that the end branch
				 // turns the alarm and clock off.
				 if(timer.isDangerTime() && !warningTimeDone){
					
					 guiHUD.DoAlarmClock(true);
					 warningTimeDone = true;
					 timerStart = true;
				}
				
				
				 // Points accrue only while the holder is unchanged since the last frame. delta
				 // carries over between frames, so at 60 fps roughly every seventh frame adds a
				 // point.
				 if(lastPlayer==vengala.Player.name){
					delta = delta+Time.deltaTime;
					
					if(delta>0.1f)
					{				
						// A name outside Player1 to Player4, such as the Nun, matches no case, so
						// nothing is scored, but delta still resets.
						switch(lastPlayer)
						{
							case "Player1":
								playerScore[0]++;
								CirculoX = 0.115f;
								break;
							case "Player2":
								playerScore[1]++;
								CirculoX = 0.37f;
								break;
							case "Player3":
								playerScore[2]++;
								CirculoX = 0.616f;
								break;
							case "Player4":
								playerScore[3]++;
								CirculoX = 0.865f;
								break;
						}
						
					delta=0;
					}
					
				}else{
					
					// Runs on the frame the holder changes, at the new holder's position and
					// rotation.
					Instantiate(Elipse,vengala.Player.transform.position,vengala.Player.transform.rotation);
					Instantiate(Blink ,vengala.Player.transform.position,vengala.Player.transform.rotation);
				}       
				lastPlayer = vengala.Player.name;
				
			}
			else
			{
				if(timerStart)
				{
					guiHUD.DoAlarmClock(false);
					guiHUD.DoShowClock(false);
				}	
				// This branch runs on every frame after time is up, so the final holder's score
				// stays at zero.
				switch(lastPlayer)
				{
					case "Player1":
						playerScore[0] = 0;
						break;
					case "Player2":
						playerScore[1] = 0;
						break;
					case "Player3":
						playerScore[2] = 0;
						break;
					case "Player4":
						playerScore[3] = 0;
						break;
				}
				
					// Example: scores of 30, 10, 0 (zeroed) and 60 give a total of 100 and Points
					// of 300, 100, 0 and 600.
					float total = playerScore[0]+playerScore[1]+playerScore[2]+playerScore[3];
					float total2 = 1000;
					for (int  i=0; i<4; i++)
					{               
						Points[i]=playerScore[i]*total2/total;
					}
			
			     
			 }
			
			guiHUD.DoUpdateScore(0,playerScore[0]);
			guiHUD.DoUpdateScore(1,playerScore[1]);
			guiHUD.DoUpdateScore(2,playerScore[2]);
			guiHUD.DoUpdateScore(3,playerScore[3]);
		
	}

}
