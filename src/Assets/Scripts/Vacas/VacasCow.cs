/* VacasCow.cs
   Script component related to the cow, game-wise;
   it deals with the falling of the full herd, and the
   dust particles running after the herd.
*/

using UnityEngine;

[AddComponentMenu ("Scripts/Vacas/Vacas Cow")]
public class VacasCow : MonoBehaviour 
{
	public VacasGameState gameState;			// reference to the game's state script
	public GameObject vacaDirt;							// reference to the dust cloud running after the herd
	public Vector3 dirtPosition;						// initial position of the dust cloud
	public Animation cowAnimation;					// reference to the first cow's animation
	[HideInInspector] public Vector3 originalPos;			// original cow's position
	[HideInInspector] public Quaternion originalOri;		// original cow's orientation
	public GameObject[] cowsArray;					// array to store the cow in the herd and move them
	public VacasCamera cameraCow;						// local reference to the game's camera
	public ParticleEmitter hitEffect;					// particle effect played when hit
	public AudioClip[] scoreSounds;					// sounds played when the cows are hit
	public VacasPool pool;							// reference to the cows' pool
	private bool falling;								// whether the cow is falling or not
	private byte hitForce,nextCow;						// number of cows hit, and next one to fall
	private GameObject currentCow;					// reference to the cow currently falling
	private VacasGameHUD gameHud;						// reference to GameHUD script
	private AudioManager audioManager;					// reference to the AudioManager
	private AudioSource vacasSource;					// reference to the current AudioSource
	private int cowsCount;								// number of cows fallen
	private Transform endPos;							// transform with the position for the cow that cover the, possibly, hit
	public float velCamara=0.5f; 					// velocidad de la cámara
	public int velGiro=-150; 						// velocidad de giro de la vaca
	private bool inPosition=true;						// bool para identificar la posición del collider hijo
	private float giro=329.0f; 							// rotación final de la vaca
	public int fallDistance=330; 					// distancia de caída de la vaca

	/* Start();
	   Game initialization routine
	*/
	void Start () 
	{
		audioManager = GameObject.Find("/AudioManager").GetComponent(typeof(AudioManager)) as AudioManager;
		originalOri = transform.rotation;
		originalPos = transform.position;
		currentCow = gameObject;
		gameHud = GameObject.Find("GameHUD").GetComponent(typeof(VacasGameHUD)) as VacasGameHUD;
		// Random.value is in [0,1], so the rounded value is 0 or 1 and the clip is "Idle1" or
		// "Idle2".
		cowAnimation.CrossFade("Idle"+(1+Mathf.RoundToInt(Random.value)));	// choose one idle to start 
	}
	
	/* Update();
	   Game's idle loop
	*/
	void Update () 
	{
		if(falling)							/* if falling the cow */
		{
			// The herd keeps falling one cow at a time until the number of fallen cows reaches the
			// hit force from the jump.
			if(cowsCount<hitForce)
			{
				// Variable para rotar una segunda vez la vaca cuando no cae completamente
				Quaternion contRot = currentCow.transform.rotation;
				Vector3 rotEuler = contRot.eulerAngles;
				// Codigo para obligar a la vaca a caer del todo, hasta el fallDistance
				if(rotEuler.z>fallDistance-1){
					currentCow.transform.Rotate(0,0,velGiro*Time.deltaTime);
				}
				// Codigo para que la vaca en caso derrumbe se mueva para colocarse bien
				if (!inPosition){
					currentCow.transform.position = Vector3.Lerp(currentCow.transform.position,endPos.position ,Time.deltaTime);
					// inPosition nos indica cuando ha llegado a la posicion final
					if (currentCow.transform.position == endPos.position){
						inPosition=true;
					}
				}
				// Codigo para girar la vaca hasta la posicion final
				if((currentCow.transform.rotation.eulerAngles.z<fallDistance)&&(inPosition))
				{
					currentCow.transform.rotation  = Quaternion.Euler(0,0,giro);
					((Animation)currentCow.GetComponentInChildren(typeof(Animation))).CrossFade("CaidaIdle");
					// next cow to fall
					if(nextCow==pool.maxPool-1)
						nextCow=1;
					else
						nextCow++;
					cowsCount++;
					currentCow = cowsArray[nextCow];
					// Ultimas dos vacas que colocaremos en medio, llegando hasta la posición final
					if(cowsCount==(hitForce-2))
					{
						fallDistance=350;
						inPosition=false;
						endPos = cowsArray[nextCow].transform;
						endPos.position += Vector3.right*0.7f;		// right = (1,0,0)
						giro= 349.0f;
					}
					else if(cowsCount==(hitForce-1))
					{
						fallDistance=352;
						inPosition=false;
						endPos = cowsArray[nextCow].transform;
						endPos.position += new Vector3(0.2f,0.08f,0);
						giro=351.0f;
					}
					// cowsCount was just incremented, so the cow that would be number hitForce
					// does not start its fall animation.
					if(cowsCount<hitForce)
						((Animation)currentCow.GetComponentInChildren(typeof(Animation))).CrossFade("Caida");
					gameHud.CowHit();
					// The dust keeps the offset from the cow that was captured in GettingHit.
					vacaDirt.transform.position = currentCow.transform.position + dirtPosition;
				}	
			}
			else							// Cuando terminen de caer las vacas, falling es falso
			{
				// Ends the run and hands control back to the game state. fallDistance is restored
				// in ReStart.
				falling = false;
				nextCow = 0;
				cowsCount = 0;
				currentCow = gameObject;		
				gameState.ReStart();
				vacaDirt.particleEmitter.emit=false;
				vacaDirt.transform.position = new Vector3(15.08090f,0.06374f,13.40440f);
				// Undoes the end angle that was changed for the last two cows.
				giro=329.0f;
			}
		}
	}
	
	/* GettingHit();
	   Triggered by other object when the cows are hit;
	   Here we deal with the fall and the score sounds.
	*/
	public void GettingHit(GameObject player)
	{
		VacasPlayer playerScript = player.GetComponent(typeof(VacasPlayer)) as VacasPlayer;
		hitForce = playerScript.GetForce();
		// Random.Range with ints excludes the maximum, so 20 to 39 particles are emitted.
		hitEffect.Emit(Random.Range(20,40));
		
		// The source is kept so StopCry can stop it and destroy it later.
		vacasSource = audioManager.PlayAndLoopMusic(audio.clip,audioManager.transform);					// reference to the current AudioSource
		
		if(playerScript.makejump)
		{
			// A slower or weaker jump does not topple the herd and ends the turn instead. Without
			// makejump, only the effect and the sound play.
			if(playerScript.speed>=0&&hitForce>=3)
			{
				cowAnimation.CrossFade("Caida");							// start the first cow falling
				cameraCow.enabled = true;									// enable our camera zoom to track the reaction of the herd
				// The speed grows with the horizontal gap between the cow and the player. For
				// example, a gap of 10 with velCamara 0.5 gives 5.
				cameraCow.speedFactor = (transform.position.x-player.transform.position.x)*velCamara;		// set the speedFactor of the camera
				dirtPosition = vacaDirt.transform.position - transform.position;	// set the dirtPosition to make the it move when the herd falls
				// The camera stops at the last cow that falls. For example, cow x 20, force 5 and
				// separation 2 give x = 30.
				cameraCow.SetFinishPos(transform.position.x+hitForce*pool.separation);
				falling = true;												// set the state falling
				vacaDirt.particleEmitter.emit=true;
			}	
			else
				gameState.ReStart();
		}
	}
	
	/// <summary>
	/// Stops and destroys the looped hit sound. Nothing happens if no hit has played it.
	/// </summary>
	public void StopCry()
	{
		if(vacasSource)
		{
			vacasSource.Stop();
			Destroy(vacasSource.gameObject);
		}
	}
	
	/* Restart();
	   Restart the game's state, setting the first cow in its
	   original position and starting the idle animation
	*/
	public void ReStart()
	{
		transform.position = originalPos;
		transform.rotation = originalOri;
		cowAnimation.CrossFade("Idle"+(1+Mathf.RoundToInt(Random.value)));	/* play the idle animation */
		// The last two cows of a run raise fallDistance to 350 or 352, so it is brought back here.
		fallDistance = 330;
	}
}
