/// <summary>
/// Pozole player actions.
/// </summary>
//Controlar en que estado del juego pueden o no tomar sorbos de sopa
//Controlar caras y expresiones
//Controlar calor de la sopa y boca caliente
//Controlar las animaciones

using UnityEngine;
using System.Collections;

public class PozolePlayerActions : MonoBehaviour {
	
	
	//Face / bowl
	public Material face;
	public float powerNeededToSip;
	/// <summary>
	/// Used minus one for the remote, scores, HUD and playersData, but as it is in the bowl name,
	/// e.g. 1 finds "PozoleBowl1".
	/// </summary>
	public int playerNumber; //El número entre 1 y 4 de la persona
	//Food prefab
	public GameObject foodPrefab ;
	
	[HideInInspector]public bool mouthIsHot; //La boca está caliente? Si está en true no puede seguir sorbiendo hasta que se acabe su tiempo
	/// <summary>
	/// While true, Update takes no sips.
	/// </summary>
	[HideInInspector]public bool hot; //Para que salga el vapor de la sopa
	
	//Internal vars
	private GameObject gameState;//Referencia al estado de juego
	private WiiRemote playerWiimote;//Referencia al control del jugador
	/// <summary>
	/// A sip counts only on a rise above powerNeededToSip, and the next one needs a dip below
	/// -powerNeededToSip first.
	/// </summary>
	private bool up;//Es verdad cuando está sorbiendo
	private int sipCounter;//Cuenta los sorbos
	
	private float originalAddValue,addValue;//Valores que suma a la otra variable color, cada vez que bebe un sorbo
	private PozoleGameState pozoleGS;//Referencia al estado del juego
	private float timeForSteam;//Es el tiempo que pasará antes de que muestre el vapor
	
	private float foodParticlesDuration;//Es el tiempo que controla lo que dura el vapor de la sopa
	private Vector3 foodParticlesPosition; //Guarda la posición del "pozoleDish" para poner las particulas encima de un punto especifico
	private GameObject pozoleDish; //Encuentra por nombre el objeto de la sopa/tazón
	private Animation childAnimations; //Sirve de refencia a las animaciones
	private bool firstSip;//Controla la animacion de inicio de comer
	private PozoleSteamSpawner steamSpawner;//Script de PozoleSteamSpawner
	private Color originalFaceColor;
	private bool playingEatSound;
	private AudioSource source;
	private GameObject cloneObject; 
	
	void Start()
	{	
		//Inicializa las referencias
		steamSpawner = (PozoleSteamSpawner)gameObject.GetComponentInChildren(typeof(PozoleSteamSpawner));
		childAnimations = (Animation)gameObject.GetComponentInChildren(typeof(Animation));
		
		//Asignación caras/ojos
		childAnimations["idle"].wrapMode = WrapMode.Loop;//Establece el wrapMode para poder añadir tiempo de espera a la animación
		childAnimations["hot1"].wrapMode = WrapMode.Once;
		childAnimations["hot2"].wrapMode = WrapMode.Once;
		childAnimations["eat"].wrapMode = WrapMode.Once;
		childAnimations["eatFast"].wrapMode = WrapMode.Once;
		childAnimations.Play("idle"); //Anims
		
		//AsignaciÃ³n particulas de la sopa
		foodParticlesDuration = ((ParticleEmitter)foodPrefab.GetComponent(typeof(ParticleEmitter))).maxEnergy;
		pozoleDish = GameObject.Find("PozoleBowl" + playerNumber);
		foodParticlesPosition = pozoleDish.transform.position;
		
		//Inicializa a la vaporera de sopa
		gameState = GameObject.Find("PozoleGameState");
		pozoleGS = (PozoleGameState)gameState.GetComponent(typeof(PozoleGameState));
		// This holds a sip count: steam starts when sipCounter reads sipsForSteam, then every
		// sipsForSteam sips after, e.g. 10, 20, 30.
		timeForSteam = pozoleGS.sipsForSteam;
		
		//Valores de inicio
		up = false;
		sipCounter = 0;
		// e.g. a goal of 20 gives 0.05 per sip; a goal of 0 makes this float division infinite.
		originalAddValue = 1.0f/pozoleGS.sipsToGetTheMouthHot;//Cuantos sorbos se necesitan para que llegue al máximo de calor
		addValue = originalAddValue; 
		mouthIsHot= false;
		
		//Inicializa la bola con el personaje correspondiente
		face = pozoleGS.playersFaces[(int)pozoleGS.playersData[playerNumber-1].characterNumber];
		originalFaceColor = face.color;
		face.color = originalFaceColor;
	}
	
	void Update () 
	{	
		if(Time.timeScale!=0){
			//Ejecuta esto si ya pasÃ³ la cuenta regresiva
			if(pozoleGS.readyToPlay	)
			{		
				//El control que toma los valores del jugador
				playerWiimote = WiiInput.GetControllerState((uint)playerNumber - 1);
				//Es derecho/horizontal para evaluar los sorbos
				if(playerWiimote.acceleration.y > powerNeededToSip && !up && !hot)
				{
					up = true;//El control sorbió hacia arriba
					// DoSip runs before IncreaseCounter, so it sees the count from before this
					// sip.
					DoSip();//Ejecuta esta función siempre y cuando haya sorbido
					IncreaseCounter();//Aumenta el contador siempre y cuando nadie haya ganado
					
				}
				if(playerWiimote.acceleration.y < -powerNeededToSip)//Pal otro lado
				{
					up=false;
				}
				
				UpdateScore();//Actualiza score
			}
			
			//Esta por fuera del if de arriba para que aÃºn cuando ya hay un ganador, el jugador se siga animando
			if(pozoleGS.currentState > 3 && pozoleGS.winner != transform.root){
				// Every non-winner plays "lose" at 0.8 speed once currentState passes 3, even
				// after readyToPlay ends.
				childAnimations["lose"].speed = 0.8f;
				childAnimations.Play("lose");	
			} 
			//El > 2 es porque todos los jugadores están en el estado 2, pero únicamente 1 en el 3
			if(pozoleGS.currentState > 2){ 
				if(!childAnimations.isPlaying) 
					childAnimations.CrossFade("idle");
			}
		}
	}
	
	//Aumenta el contador
	public void IncreaseCounter()
	{
		// When the counter already equals the goal the next sip wins instead of counting: with 20,
		// twenty sips count and the twenty-first wins.
		if(sipCounter == pozoleGS.sipsToGetTheMouthHot)//Mira a ver si ya gané
		{
			SendWinner();//Si gané ejecuta la función para ganador
		}
		else
		{
			addValue += originalAddValue; 
			sipCounter++;
		}
		pozoleGS.playersScore[playerNumber-1] = sipCounter;
	}
	
	//Es la función para ganar
	private void SendWinner()
	{
		childAnimations.Play("hot2"); 
		pozoleGS.audioManager.Play(pozoleGS.audioContainer.finishPozole, transform);//Sonido de ganador
		pozoleGS.winner = transform.root;//FinalizaciÃ³n del juego
		mouthIsHot = true; //Para que deje de sorber
		pozoleGS.theresAWinner = true;//Para que termine la ronda
		
		//Manejo de brillos del HUD
		for(int i = 0; i < 4; i++)
		{
			//Al ganador le quita la segunda flecha y pone el brillo
			if(i == playerNumber - 1)
			{
				// The winner's glow gets (true, false), every other player's (false, true).
				pozoleGS.commonHUD.DoShowIndividualGlow(i,true,false);
				pozoleGS.commonHUD.DoAnimateGlow(i);
			}
			//A los perdedores les pone la otra flecha y avivamientos normales
			else
			{
				pozoleGS.commonHUD.DoShowIndividualGlow(i,false,true);
				pozoleGS.commonHUD.DoAnimateGlow(i);
			}
		}
	}
	
	private void UpdateScore()//Actualiza el score
	{
		pozoleGS.commonHUD.DoUpdateScore(playerNumber-1, sipCounter);//Actualiza el HUD
	}
	
	public void DoSip()//El encargado de las animaciones/cambio de expresiones
	{	
		if(firstSip)
		{
			pozoleGS.faceChanger.ChangeExpressionTo( (ChavoCharacters)pozoleGS.playersData[playerNumber-1].characterNumber, Expressions.Comiendo2);
			
			childAnimations.Play("eat");
			pozoleGS.audioManager.PlayRandomBox(pozoleGS.audioContainer.eat, transform, 1.0f,1, false, false);
			firstSip = false;
		}
		else
		{
			childAnimations.Play("eatFast");		
			// Only one eat sound at a time; the flag clears when that clip's length has passed.
			if(playingEatSound == false){
				playingEatSound = true;
				source = pozoleGS.audioManager.PlayRandomBox(pozoleGS.audioContainer.eat, transform, 1.0f,1, false, false);
				StartCoroutine(WaitForSoundToEnd());
			}
		}
		
		//Vuelve roja la bola
		face.color = new Color(originalFaceColor.r, originalFaceColor.g - addValue/4, originalFaceColor.b - addValue/4, 1);
		StartCoroutine(CreateAndDestroyFoodParticles());
		
		if(sipCounter == timeForSteam){
			timeForSteam += pozoleGS.sipsForSteam;
			StartCoroutine(CreateAndDestroySteam());
		}
	}
	
	IEnumerator WaitForSoundToEnd(){
		pozoleGS.faceChanger.ChangeExpressionTo( (ChavoCharacters)pozoleGS.playersData[playerNumber-1].characterNumber, Expressions.Comiendo1);	
		yield return new WaitForSeconds(source.clip.length);
		pozoleGS.faceChanger.ChangeExpressionTo( (ChavoCharacters)pozoleGS.playersData[playerNumber-1].characterNumber, Expressions.Comiendo2);
		playingEatSound = false;
	}
	
	//Crea y destruye, ademas contiene los if que hacen que se vea diferente si está muy caliente o no. Específicamente si llegó al máximo de sorbos para hacer que salga vapor por la sopa cuando llegue a cierta cantidad
	IEnumerator CreateAndDestroySteam()
	{
		pozoleGS.faceChanger.ChangeExpressionTo( (ChavoCharacters)pozoleGS.playersData[playerNumber-1].characterNumber, Expressions.Enchilado);//Se pone roja la cara
		// hot blocks sips for the 1 s wait plus steamDuration.
		hot = true;
		
		if(childAnimations.isPlaying)
			childAnimations.CrossFade("hot1");
		
		childAnimations["eat"].speed = 2.5f;
		childAnimations.CrossFadeQueued("eat");
		
		//Espera hasta que se cierre la boca
		yield return new WaitForSeconds(1.0f);
		GameObject cloneObject;
		//Mira para ver si es la sopa más caliente, para hacer que salga más vaporsote,osea la wea verdadera
		if(sipCounter == 100){
			pozoleGS.commonRC.DoWiimoteRumble( playerNumber-1, 1);
			pozoleGS.audioManager.Play(pozoleGS.audioContainer.kick,transform.gameObject.transform);
			cloneObject = (GameObject)Instantiate(pozoleGS.finalSteamPrefab, steamSpawner.particleSpawnPoint.position,transform.rotation);
			
		} 
		else
		{
			pozoleGS.commonRC.DoWiimoteRumble( playerNumber-1, 0.5f);
			pozoleGS.audioManager.PlayRandomBox(pozoleGS.audioContainer.surprise, transform.gameObject.transform, 1.0f, 1, false, false);
			cloneObject = (GameObject)Instantiate(pozoleGS.steamPrefab, steamSpawner.particleSpawnPoint.position,transform.rotation);
		}
		yield return new WaitForSeconds(pozoleGS.steamDuration);//Tiempo que dura el vapor
		// Sips are allowed again before the steam object is destroyed.
		hot=false;
		//Destruye las particulas
		Destroy(cloneObject);
	}
	
	//Particulas de la sopa que aparecen y se destruyen
	IEnumerator CreateAndDestroyFoodParticles()
	{

		GameObject pozoleFood = (GameObject)Instantiate(foodPrefab,foodParticlesPosition, transform.rotation);
		yield return new WaitForSeconds(foodParticlesDuration);//Tiempo que va a durar la sopesita

		Destroy(pozoleFood);
	}
}
