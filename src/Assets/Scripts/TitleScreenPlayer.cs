using UnityEngine;
using System.Collections;

public class TitleScreenPlayer : MonoBehaviour {
	
	//manager para cambiar de pantalla
	private SelectionScreenManager screenManager;
	
	//posiciones donde se moverá el personaje
	public Transform[] myPath;

	//tiempo en el que empezó el movimiento
	private float initialTime;
	
	//tiempo en el que se mueve
	private float curTime;
	public float minRangeAnimation = 1.0f;
	public float maxRangeAnimation = 4.0f;
	public float trotSpeed = 0.1f;
	public float runSpeed = 0.5f;
	
	//variable para guardar la posicion anterior
	private Vector3 lastPos = Vector3.zero;
	
	//comportamiento inicial del personaje
	public PlayerBehavior myBehavior = PlayerBehavior.Nomad;
	
	//variable para detectar en que momento tiene que frenar cuando va a exit
	private float minDistanceToStop = 0.1f;
	
	//variables de animacion
	private float lastAnimationTime;
	private float timeBetweenAnimations;
	private float timePercent;
	private float deltaMovementTime;
	private Animation myAnimation;
	
	//variables para sonido de pasos
	private AudioManager sndManager;
	public AudioClip [] fxSounds;
	
	//variables para lugar final
	public Transform finalDestination;
	
	//controladores de estado
	private bool isFirstAnimation = true;
	private bool onSpecialAnimation;
	private bool toEnd;
	private bool mute;
	
	private int curSound;
	
	// Use this for initialization
	void Start () {
		// Picks the first idle gap between minRangeAnimation and maxRangeAnimation seconds.
		timeBetweenAnimations = Random.Range(minRangeAnimation, maxRangeAnimation);
		sndManager = (AudioManager)FindObjectOfType(typeof(AudioManager));
		screenManager = (SelectionScreenManager)FindObjectOfType(typeof(SelectionScreenManager));
		
		myAnimation = (Animation)GetComponentInChildren(typeof(Animation));	
	}
	
	public void DoInitialize () {
		initialTime = Time.time;
		curTime = Time.time;
		
		lastPos = transform.position;
		
		// Nomad loops Trot and None loops Walk; any other behavior starts with no loop here.
		if(myBehavior == PlayerBehavior.Nomad ){
			myAnimation.Play("Trot");
		}
		
		if(myBehavior == PlayerBehavior.None){
			myAnimation.Play("Walk");
		}
		lastAnimationTime = Time.time;
		
		StartCoroutine(DoMoveAround());
	}
	
	IEnumerator DoMoveAround  () {
		// The loop stops when TakeYourPlace sets toEnd, or when myPath.Length-1 seconds have
		// passed. With fewer than two points it never runs.
		while(!toEnd && (myPath.Length-1) > curTime-initialTime){
			curTime = Time.time;
			//mide la animacion que se ejecut en el momento
			deltaMovementTime = (curTime-initialTime)/(myPath.Length-1);
		
			//verifico si termino el move around
			if(deltaMovementTime < 1){
		
				//verifica si ya paso el tiempo para una nueva animacion
				if(Time.time-lastAnimationTime >= timeBetweenAnimations){
					// Stops the base loop so the random clip starts cleanly.
					myAnimation.Stop();
				
					//ejecuta la animacion en un IENUmerator, espera a que termine y vuelve a ejecutar la animacion original
					StartCoroutine(PlayRandomAnimation());
					lastAnimationTime = Time.time;
				
					//0.4f es el tiempo que le toma en llegar al siguiente punto, 0.4 * tiempo de animacin elegido da el final de la animacin
					timePercent = 1 - (myAnimation["IdleWait"].length *0.6f) / (myPath.Length-1);
					//finaliza el movimiento del personaje
					if(deltaMovementTime >= timePercent){
						// Moves the start time back so progress is held at timePercent instead of
						// running past it.
						initialTime = Time.time - timePercent*(myPath.Length-1);
						deltaMovementTime = (Time.time-initialTime)/(myPath.Length-1);
					}
				}
			
				//depende del siguiente tramo determinado por deltaMovementTime mueve personaje
				if(!onSpecialAnimation){					
					if((int)deltaMovementTime < (myPath.Length-1)){
						Vector3 newPosition = Vector3.zero;
						transform.position =  Vector3.Lerp(myPath[(int)deltaMovementTime].position,myPath[(int)deltaMovementTime+1].position,deltaMovementTime - ((int)deltaMovementTime));
						// A zero lastPos counts as unset, and no turn is made while standing
						// still.
						if((lastPos != transform.position) && (lastPos != Vector3.zero)){
							transform.LookAt(transform.position+(transform.position+(transform.position-lastPos)));
						}
						lastPos = transform.position;
					}
				}
				else{
					//frenar personaje antes de X tiempo 
					if(lastPos != transform.position){
						transform.position = Vector3.Lerp(transform.position,lastPos,Time.deltaTime);
					}
				}
			}
			yield return null;
		}
	}
	
	IEnumerator PlayRandomAnimation (){
		string[] tempAnimations= {"IdleWait","SadLoop","HappyLoop","Hello"}; 
		// The int Random.Range excludes its upper bound, so only the first three clips are picked
		// here; "Hello" comes only from the None branch below.
		int myRandomAnimation = Random.Range(0,tempAnimations.Length-1);
		
		if(myBehavior == PlayerBehavior.None){
			myRandomAnimation = tempAnimations.Length-1;
			if(!toEnd){
				if(!mute){
					sndManager.Play(fxSounds[curSound],Camera.main.transform);
					// Cycles through fxSounds and wraps to 0 after the last one, so the array must
					// not be empty.
					curSound = (curSound != fxSounds.Length-1) ? curSound+1 : 0 ;
				}
			}
		}
		
		//si no termino el tour reproduce la animacin aleatoria
		if(!toEnd){
			myAnimation.CrossFade(tempAnimations[myRandomAnimation]);
		}
		// Waits the full clip length even when toEnd skipped the crossfade.
		yield return new WaitForSeconds(myAnimation[tempAnimations[myRandomAnimation]].length);
		
		//si es que no termino el tour guarda las animaciones a tiempo y vuelve a la animacion original
		if(!toEnd){
			if(myBehavior == PlayerBehavior.Nomad){
				myAnimation.CrossFade("Trot");
			}
			else{
				myAnimation.CrossFade("Walk");
			}
			
			lastAnimationTime = Time.time;

			// Rebuilds the start time from the saved progress so the path resumes where it paused.
			initialTime = Time.time - deltaMovementTime*(myPath.Length-1);
			onSpecialAnimation = false;
		}
	}

	public void TakeYourPlace(){
		//cambiar variables para que cierre la anim
		toEnd = true;
		initialTime = Time.time;
		curTime = Time.time;
		
		// A two-point path makes the run to finalDestination last exactly one second.
		Vector3[] tempPath= {transform.position,finalDestination.position}; 
		myAnimation.CrossFade("Run");
		//ejecutar animacion final
		StartCoroutine(DoMoveToFinalDestination(tempPath));
	}

	IEnumerator DoMoveToFinalDestination  (Vector3[] tempPath) {
		// With two points, progress equals elapsed seconds and the loop ends after 1 s.
		while((tempPath.Length-1) > curTime-initialTime){
			curTime = Time.time;
			//mide la animacion que se ejecut en el momento
			deltaMovementTime = (curTime-initialTime)/(tempPath.Length-1);

			
			if((int)deltaMovementTime < (tempPath.Length-1)){
				Vector3 newPosition = Vector3.zero;
				transform.position =  Vector3.Lerp(tempPath[(int)deltaMovementTime],tempPath[(int)deltaMovementTime+1],deltaMovementTime - ((int)deltaMovementTime));
				if((lastPos != transform.position) && (lastPos != Vector3.zero)){
					transform.LookAt(transform.position+(transform.position+(transform.position-lastPos)));
				}
				lastPos = transform.position;
			}
		

			yield return null;
		}
	}
	
	public void DoMuteSound(bool flag){
		mute = flag;
	}
}
