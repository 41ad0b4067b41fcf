/*
 * Handles one player's shooting in the target gallery. MakeSingleShot casts a ray from a screen
 * point, scores an unhit target and spawns its floating score element, then passes the hit to
 * hitOnStatic or hitOnDynamic; those mark the target hit, spawn a short-lived bullet impact and
 * call checkPowerUP. shotGunShot fires five such rays in a cross pattern. Power-up state lives in
 * powerType, which checkPowerUP sets and Update expires, and ShotSounds picks the shot sound from
 * it.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Dianas/DianasPlayer")]
public class DianasPlayer : MonoBehaviour {

	/// <summary>
	/// Start copies the inspector value into normalDelay. checkPowerUP drops it to 0.1 for power-up
	/// 0, shotGunShot sets it to 1.4, and Update restores normalDelay when power-up 0 ends.
	/// </summary>
	public float hitDelay = 1F;
	/// <summary>
	/// Grows by unpaused frame time; nothing in this class resets it.
	/// </summary>
	public float hitTime = 0f;
	public GameObject bullet;
	public AudioClip[] shoot;
	public int playerNumber;
	/// <summary>
	/// -1 is the start and reset value; checkPowerUP sets 0 or 1 and ignores new power-ups while
	/// this is above -1.
	/// </summary>
	public int powerType = -1;
	public float powerTime;
	public int playerScore;
	/// <summary>
	/// Indexed by the target's pointValue, which MakeSingleShot limits to below 4, so entries 0 to
	/// 3 are needed.
	/// </summary>
	public GameObject[] scoreElements;
	public Vector2 currentPos ;
	public bool shootGunReload = false;
	[HideInInspector] public DianasGameState gameState;
	private CommonRemoteControl remoteControl;
	private CommonRemoteTexturesController textureController;

	private float normalDelay;
	/// <summary>
	/// Set while the machine-gun clip plays so ShotSounds does not restart it every shot;
	/// DoMachineGunDelay clears it after the clip's length.
	/// </summary>
	private bool onDelay=false;
	public float machineGunVibration = 0F;

	void Start () {
		gameState = GameObject.Find("GameState").GetComponent(typeof(DianasGameState)) as DianasGameState;
		remoteControl = (CommonRemoteControl)FindObjectOfType(typeof(CommonRemoteControl));
		textureController = (CommonRemoteTexturesController)FindObjectOfType(typeof(CommonRemoteTexturesController));
		transform.position = Camera.main.transform.position;
		normalDelay=hitDelay ;	
	}

	void Update () {
	   // With timeScale at 0 all timers here freeze.
	   if(Time.timeScale!=0){
			hitTime += Time.deltaTime;	
			// Only power-up 0 advances powerTime; at 5 seconds it resets to -1, restores the saved
			// delay and switches the cursor back to texture 0.
			if( powerType >=-1){
				if(powerType==0){
					powerTime +=  Time.deltaTime;
				}
			   	if(powerTime >= 5F){
			   		powerTime = 0F;
					powerType = -1;
					hitDelay =normalDelay;
					textureController.ChangeWeaponCursor (playerNumber,0);
				}
		   	}
		   
		   	if(shootGunReload) {
				ReloadSound();
			}
		}
	}
	
    /// <summary>
    /// While a power-up is already active, a balloon's lastPowerUp is only cleared, so it cannot be
    /// collected later. Otherwise the value comes from a balloon's lastPowerUp, which is consumed,
    /// or from the dynamic target's IsPowerUP. Example: a balloon holding 0 sets hitDelay 0.1,
    /// powerType 0 and cursor texture 2.
    /// </summary>
    private void checkPowerUP (RaycastHit hitInfo) {
		int newPowerUp = -1;
		
		if (powerType > -1) {
			if (hitInfo.transform.tag == "Balloon") {
				DianasStaticTarget sT = (DianasStaticTarget)hitInfo.transform.gameObject.GetComponent (typeof (DianasStaticTarget));
				sT.lastPowerUp = -1;
			}
			return;
		}
			
		if (hitInfo.transform.tag == "Balloon") {
			DianasStaticTarget sT = (DianasStaticTarget)hitInfo.transform.gameObject.GetComponent (typeof(DianasStaticTarget));
			newPowerUp = sT.lastPowerUp;
			sT.lastPowerUp = -1;
		} else {
			DianasDynamicTarget dT = (DianasDynamicTarget)hitInfo.transform.gameObject.GetComponent (typeof(DianasDynamicTarget));
			newPowerUp = dT.IsPowerUP ();
		}

		if (newPowerUp == 0) {
			hitDelay = 0.1F;
			powerType = 0;
			textureController.ChangeWeaponCursor (playerNumber, 2);
			remoteControl.DoWiimoteRumble (playerNumber, 0.1F);
		} else if (newPowerUp == 1) {
			powerType = 1;
			gameState.sndManager.Play (shoot [2], Camera.main.transform);
			textureController.ChangeWeaponCursor (playerNumber, 1);
			remoteControl.DoWiimoteRumble (playerNumber, 0.1F);
		}
    }
    
    /// <summary>
    /// Maps pointValue 0 to 3 onto 15, 25, 35 or 45; other values are added unchanged. Mapped
    /// values are at least 15, so no later test fires again: 2 becomes 35.
    /// </summary>
    private void AddScore (int score) {
		if (score == 0)
			score = 15;
		if (score == 1)
			score = 25;
		if (score == 2)
			score = 35;
		if (score == 3)
			score = 45;
		playerScore += score;
    }
    
	public void MakeSingleShot(Vector3 shotPoint)
	{
		if(powerType ==0){
		  DoWiimoteRumble(machineGunVibration);
		}
		Ray ray = Camera.main.ScreenPointToRay(shotPoint);
		RaycastHit hitInfo = new RaycastHit();
		if (Physics.Raycast(ray,out hitInfo, 100F))
		{
			// A hit rigidbody not named with "Bullet" is treated as a target and must carry
			// DianasTarget. Anything else takes the miss path, with the wood sound and an impact.
			if(hitInfo.rigidbody && hitInfo.transform.gameObject.name.IndexOf("Bullet")==-1){
			
				DianasTarget dTarget=(DianasTarget)hitInfo.transform.gameObject.GetComponent(typeof(DianasTarget));
				// Scoring runs before hitOnStatic or hitOnDynamic set the hit flag, so the Hitted
				// check keeps a target from scoring twice.
				if(!dTarget.Hitted () && dTarget.pointValue<4)
				{
					Vector3 newPos = dTarget.transform.position;
					// Places the score element yAddon above and zAddon nearer on z than the
					// target.
					Vector3 targetAddon=new Vector3(newPos.x,dTarget.transform.position.y+dTarget.yAddon,dTarget.transform.position.z-dTarget.zAddon);
					GameObject linePC=(GameObject)Instantiate(scoreElements[dTarget.pointValue],targetAddon,Quaternion.identity);
					AddScore(dTarget.pointValue);
					gameState.commonHUD.DoAnimateGlow(playerNumber);
					linePC.transform.eulerAngles = new Vector3(90F,0F,180F);
				}
				 
					
				if(dTarget.IsStatic()){
					hitOnStatic(hitInfo,ray,dTarget);
					}else{
					hitOnDynamic(hitInfo,ray,dTarget);
				}
				
			}else{
				GameObject bulletImpact = (GameObject)Instantiate(bullet,hitInfo.point,Quaternion.identity);
				gameState.sndManager.Play (gameState.woodSnd, Camera.main.transform);
				bulletImpact.rigidbody.AddForce(100F,0F,-350F);
				Destroy(bulletImpact,0.2F);
			}
		}
	}
	
	/// <summary>
	/// Fires the center ray, then four rays at 0, 90, 180 and 270 degrees. For a point (x, y) they
	/// land at (x+40, y), (x, y+30), (x-40, y) and (x, y-30). The local currentPos hides the field
	/// of the same name.
	/// </summary>
	public void shotGunShot(Vector3 shotPoint)
	{
		Vector3 currentPos = new Vector3(0F,0F,0F);
		hitDelay =1.4F;
		MakeSingleShot(shotPoint);

		for(int i=0;i<4;i++){
		currentPos.x =shotPoint.x+40*Mathf.Cos((i/2F)*Mathf.PI);
		currentPos.y =shotPoint.y+30*Mathf.Sin((i/2F)*Mathf.PI);
		MakeSingleShot(currentPos);
		}
		DoWiimoteRumble(0.1F);
	}

	/// <summary>
	/// Rumbles through gameState.playersCursors rather than through the remoteControl field.
	/// </summary>
	private void DoWiimoteRumble(float time) {
		gameState.playersCursors.DoWiimoteRumble(playerNumber, time);
	}
	
	/// <summary>
	/// Switches the target to physics, pushes it sideways by the ray's x direction and up, and
	/// destroys it after 0.5 seconds. IsHit runs before checkPowerUP.
	/// </summary>
	private void hitOnDynamic(RaycastHit hitInfo,Ray ray,DianasTarget dTarget)
	{
		if(!dTarget.Hitted()){
			hitInfo.rigidbody.useGravity = true;
			hitInfo.rigidbody.isKinematic = false;
			hitInfo.rigidbody.AddForce(ray.direction.x*150f,150f,50f);
			dTarget.IsHit(false,playerNumber);
			Destroy(hitInfo.transform.gameObject,0.5F);
			GameObject bulletImpact = (GameObject)Instantiate(bullet,hitInfo.point,Quaternion.identity);
			bulletImpact.rigidbody.AddForce(100F,0F,-350F);
			Destroy(bulletImpact,0.2F);
			checkPowerUP(hitInfo);
		}
	}
	
	
	/// <summary>
	/// Static targets are not destroyed; DianasStaticTarget flips them and later calls
	/// staticReturned.
	/// </summary>
	private void hitOnStatic(RaycastHit hitInfo,Ray ray, DianasTarget dTarget)
	{
		if(!dTarget.Hitted()){
			dTarget.IsHit(false, playerNumber);
			GameObject bulletImpact = (GameObject)Instantiate(bullet,hitInfo.point,Quaternion.identity);
			bulletImpact.rigidbody.AddForce(100F,0F,-350F);
			Destroy(bulletImpact,0.2F);
			checkPowerUP(hitInfo);
		}
	}
		
		
	/// <summary>
	/// Power-up 0 plays at most one clip at a time. Power-up 1 also clears shootGunReload, so
	/// Update does not play the reload sound on the same frame.
	/// </summary>
	public void ShotSounds(){
		switch(powerType){
		case 0:
			if(!onDelay){
				onDelay=true;
				gameState.sndManager.Play (shoot[1], Camera.main.transform);
				StartCoroutine(DoMachineGunDelay());
		 }
			break;
		case 1:
			gameState.sndManager.Play (shoot[3], Camera.main.transform);
			shootGunReload=false;
			break;
		default:
			gameState.sndManager.Play (shoot[0], Camera.main.transform, 1.0F, 1.0F, false, false );
			break;
		}
	}
	
	private void ReloadSound(){
		gameState.sndManager.Play (shoot[2], Camera.main.transform);
		shootGunReload=false;
	}
	
	IEnumerator DoMachineGunDelay(){
		yield return new WaitForSeconds(shoot[1].length);
		onDelay=false;
	}
}
