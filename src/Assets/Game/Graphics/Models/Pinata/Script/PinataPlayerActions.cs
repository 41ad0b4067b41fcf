using UnityEngine;
using System.Collections;

[RequireComponent (typeof (CharacterController))]
public class PinataPlayerActions : MonoBehaviour
{
	public Transform pinataHolder;
	public int playerNumber;
	[HideInInspector] public Characters character;

	PinataMoveController moveController;
	Animation animationController;
	FaceChanger faceChanger;
	
	Transform target;
	private int points = 0;
	/// <summary>
	/// true means actions are blocked. Players stay blocked until StartPlayers sends
	/// OnActionComplete.
	/// </summary>
	bool isActive = true;
	
	public float snapDistance = 1f;
	public float hitTime = 0.6f;
	
	AudioManager audioManager;
	PinataGameState gameState;
	
	bool canPlay = true;
	
	void Start ()
	{
		// Levantamos expresiones de cada chavo para facilitar llamadas
		faceChanger = FindObjectOfType(typeof(FaceChanger)) as FaceChanger;
		// Every player instance resets all four faces at start.
		faceChanger.ChangeExpressionTo(ChavoCharacters.Chavo, Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Nono, Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Popis, Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Quico, Expressions.Sonrisa);
		
		// Levantamos componentes
		moveController = gameObject.GetComponent(typeof(PinataMoveController)) as PinataMoveController;
		animationController = gameObject.GetComponentInChildren(typeof(Animation)) as Animation;
		
		// Configuramos animaciones
		animationController["Left"].speed = 1.5f;
		animationController["Idle"].wrapMode = WrapMode.Loop;	// Idle debe repetirse...
		animationController["Hit"].wrapMode = WrapMode.Once;	// Hit debe ejecutarse una vez
		
		// Levantamos controller de audio y referencia al gamestate
		audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
		gameState = (PinataGameState)FindObjectOfType(typeof(PinataGameState));
	}

	void Update ()
	{
		// Hack para habilitar OnTriggerEnter.
		// Esto es necesario pues la fisica se computa en el FixedUpdate
		// La alternativa es manejar las colisiones en el FixedUpgrade...
		// IMPORTANTE: Usar frameRate configurable entre 30 y 60
		Vector3 originalPosition = transform.position;
		// Moving away and back within the same frame makes physics register triggers. Both lines
		// are needed.
		transform.position = originalPosition + new Vector3(0.01f, 0f, 0f);
		transform.position = originalPosition;
		
		// The first pinata found within snapDistance becomes target. The return skips StopSnap, so
		// target stays set.
		for(short i=0; i<pinataHolder.GetChildCount(); i++)
		{
			target = pinataHolder.GetChild(i);
			
			Vector3 head = target.position;
			
			if(Vector3.Distance(transform.position, head) < snapDistance)
			{
				// Asignamos direccion para que el move sea vector resultante de la suma del input y esta posicion
				moveController.SnapTo(head);
				return;
			}
		}
		
		// Sino...
		moveController.StopSnap();
		target = null;
	}
	
	void OnActionStart()
	{
		// DoWait runs before isActive is set because it does nothing once isActive is true.
		DoWait();
		isActive = true;
	}
	
	void OnActionComplete()
	{
		isActive = false;
	}
	
	void OnPinateBroken()
	{
		faceChanger.ChangeExpressionTo((ChavoCharacters)character, Expressions.Festejo, 1.5f);
	}
	
	public void DoWalk(Vector3 direction)
	{
		// No action if we are waiting...
		if(isActive) return;
		
		moveController.Move(direction);
	}
	
	public void DoWait()
	{
		// No actions if we are hitting or jumping...
		if(isActive) return;
		
		Vector3 waitDirection = new Vector3(0f, 0f, 0f);
		moveController.Move(waitDirection);
	}
	
	public void DoHit()
	{
		// No actions if we are waiting...
		if(isActive) return;
		
		// Locks the player until the Hit coroutine calls OnActionComplete at the end of the
		// animation.
		OnActionStart();
		StartCoroutine("Hit");
		
		if(target)
		{
			// Any child of pinataHolder that can become target needs a PinataController.
			PinataController pinataTarget = target.GetComponent(typeof(PinataController)) as PinataController;
			pinataTarget.DoGetHit(transform);
		}
	}
	
	IEnumerator Hit()
	{
		// Esperamos al primer frame
		while(true)
		{
			animationController.CrossFade("Hit");
			yield return new WaitForSeconds(animationController["Hit"].length);
			OnActionComplete();
			animationController.CrossFade("Idle");
			break;
		}
	}
	
	public void ReceivePoint()
	{
		// Actualizamos el puntaje en el dialogo visual
		gameState.commonHUD.DoAnimateGlow(playerNumber-1);
		
		// Actualizamos el puntaje en el backend
		points++;
		
		// Sonido
		if(canPlay)
		{
			// The cooldown starts before the sound plays. Points scored during it still count but
			// play no sound.
			StartCoroutine(SoundCoolDown());
			audioManager.PlayRandomBox(gameState.pointSound, transform, 0.1f, 1.0f, false, false);
		}
	}
	
	public int GetPoints()
	{
		return points;
	}

	IEnumerator SoundCoolDown()
	{
		// Esperamos al primer frame
		while(true)
		{
			canPlay = false;
			// The cooldown length comes from the first clip only, plus 0.1 s.
			yield return new WaitForSeconds(gameState.pointSound[0].length + 0.1f);
			canPlay = true;
			break;
		}
	}
}	// PinataPlayerActions
