/*
 * Drives a computer-controlled player by steering its shared cursor toward random live targets and
 * firing. Start reads the player number and marks that slot as non-human in CommonRemoteControl.
 * It then picks a random start point and a first target. Each Update moves the cursor from
 * originalPoint to targetPoint over playerSpeed seconds, in 0–1 screen fractions. At the end of
 * each sweep it fires if the shot delay has passed and picks the next target. GameFinished parks
 * the cursor at (0, 0).
 */
using UnityEngine;

[AddComponentMenu("Scripts/Dianas/DianasCPUPlayer")]
public class DianasCPUPlayer : MonoBehaviour {
	
	private DianasPlayer thisPlayer;
    private CommonRemoteControl playerCursor;
    
    private Vector2 targetPoint;
	private Vector2 originalPoint;
	public Vector2 currentPoint;
	
	/// <summary>
	/// Read as x start, y start, x span, y span, so random start points fall in x 0.2–0.8 and y
	/// 0.15–0.85.
	/// </summary>
	private float[] shootingZone = new float[] { 0.2f, 0.15f, 0.6f, 0.7f };
	
	private DianasStaticTarget[] powerUps = new DianasStaticTarget[2];
	
	private byte playerNumber;
	private float playerSpeed = 0.5f;
	private float currentTime;
	

    void Start () {
    	thisPlayer = GetComponent(typeof(DianasPlayer)) as DianasPlayer;
    	
    	playerCursor = GameObject.Find("CommonRemoteControl").GetComponent(typeof(CommonRemoteControl)) as CommonRemoteControl;
    	
    	powerUps[0] = GameObject.Find("POWERUPDIANASL").GetComponent(typeof(DianasStaticTarget)) as DianasStaticTarget;
		powerUps[1] = GameObject.Find("POWERUPDIANASR").GetComponent(typeof(DianasStaticTarget)) as DianasStaticTarget;
    	
    	playerNumber = (byte)thisPlayer.playerNumber;
    	
    	currentPoint = GetPositionRandom();
    	originalPoint = currentPoint;
    	
    	targetPoint = GetPositionTarget();

    	playerCursor.humanPlayer[playerNumber] = false;
    }

    void Update () {
    	currentTime += Time.deltaTime;
    	
    	// With zero or negative frame time, as when paused, nothing below runs, so the cursor and
    	// the shots freeze.
    	if(Time.deltaTime <= 0)
    		return;
    	
    	// Power type 0 fires whenever the delay allows, even in the middle of a sweep, instead of
    	// waiting for the sweep to end.
    	if(thisPlayer.powerType == 0 && thisPlayer.hitTime > thisPlayer.hitDelay){
			thisPlayer.hitTime = 0.0f;
			thisPlayer.MakeSingleShot(playerCursor.GetCurrentPosition(playerNumber));		
		}
	
		if(currentTime < playerSpeed)
		{
			float t = currentTime / playerSpeed;
	
			currentPoint.x = originalPoint.x + (t * (targetPoint.x - originalPoint.x) + 0.003f * Random.value);
			// The sine term bends y into an arc that adds 0.1 at t = 1, while x gets at most 0.003
			// of jitter; at t = 0.5 the point is halfway plus about 0.071 in y.
			currentPoint.y = originalPoint.y + (t * (targetPoint.y - originalPoint.y) + 0.1f * Mathf.Sin(Mathf.PI/2 * t) );
			
			float size = playerCursor.cursorSize / 2.0f;
			
			playerCursor.SetCurrentPosition(playerNumber, new Vector2(Screen.width * currentPoint.x + size, Screen.height * currentPoint.y - size));
		}
		else
		{
			// Automatic shot
			if(thisPlayer.hitTime > thisPlayer.hitDelay){
				thisPlayer.hitTime = 0.0f;
				thisPlayer.ShotSounds();
				if(thisPlayer.powerType == 1){
					thisPlayer.shootGunReload = true;
					thisPlayer.shotGunShot(playerCursor.GetCurrentPosition(playerNumber));
					thisPlayer.powerTime = thisPlayer.powerTime + 2.0f;
				}else if(thisPlayer.powerType != 0){
					thisPlayer.MakeSingleShot(playerCursor.GetCurrentPosition(playerNumber));
				}
			}	
			
	    	originalPoint = currentPoint;
	    	
	    	targetPoint = GetPositionTarget();
	    	
	    	currentTime = 0;
		}		
    } // Update
    
	private Vector2 GetPositionRandom() {
		Vector2 value = new Vector2(shootingZone[0] + Random.value * shootingZone[2], shootingZone[1] + Random.value * shootingZone[3]);
		return value;
	}
	
	private Vector2 GetPositionTarget() {
		float sW = Screen.width;
		float sH = Screen.height;
		
		int randomTarget = Random.Range(0, thisPlayer.gameState.fakeTargets.Length);
		int power_x = Random.Range(0, 10);
		
		// A power_x of 7, 8 or 9 (3 in 10) sends the cursor to slot 25, or else slot 26, when that
		// slot is alive; so fakeTargets needs at least 27 entries.
		if(thisPlayer.gameState.fakeTargets[25].IsAlive() && power_x > 6){
			randomTarget = 25;
		}else if(thisPlayer.gameState.fakeTargets[26].IsAlive() && power_x > 6){
			randomTarget = 26;
		}else{
			for (int i = 0; i < thisPlayer.gameState.fakeTargets.Length; i++) { 
		    	// Up to Length random draws look for a live target. Any index above Length-6, that
		    	// is the last five, is accepted whether alive or not.
		    	if(thisPlayer.gameState.fakeTargets[randomTarget].IsAlive() || randomTarget>(thisPlayer.gameState.fakeTargets.Length-6)){
		    		break;
		    	}
		    	randomTarget = Random.Range(0, thisPlayer.gameState.fakeTargets.Length);
		    }
		}
	    
		Vector3 worldPos = thisPlayer.gameState.fakeTargets[randomTarget].transform.position;
		Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
		
		Vector2 value = new Vector2(screenPos.x/sW, screenPos.y/sH);
		
		return value;
	}
	
	public void GameFinished(){
		playerCursor.SetCurrentPosition(playerNumber, new Vector2(0, 0));
	}

}
