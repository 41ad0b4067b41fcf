/*
 * Holds one player's number, colour and lane, and spawns that player's thrown rings. CreatePlayer
 * sets the number, colour and the flag choosing the human or CPU controller. Start enables the
 * chosen controller and OnDisable disables it, so toggling this component toggles input. MakeThrow
 * instantiates Ring at a lane-dependent x, tags it with player data, plays its sound, pushes it
 * and schedules its destruction.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Aros/ArosPlayer")]
public class ArosPlayer : MonoBehaviour {
	private int PlayerNumber;			//El numero del Jugador
	public int currentLine;				//Indica la linea donde se ubica virtualmente el jugador
	private Vector2 StartPosition;		//Indica la posicion inicial del jugador
	private Color PlayerColor;			//Color del anillo del jugador
	
	private AudioManager audioManager;
	public bool playerType;
	
	//Referencia a los anillos
	public GameObject Ring;
	public AudioClip[] RingThrow;
	
	public float ringLife = 10;			//Tiempo de vida de los anillos en segundos
	
	void Start () {
		// The flag must be set by CreatePlayer before Start, and the matching controller component
		// must already be on the object.
		if(playerType) {
			ArosHumanPlayer tmp = (ArosHumanPlayer)GetComponent(typeof(ArosHumanPlayer));
			tmp.enabled = true;
		}else {
			ArosCPUPlayer tmp = (ArosCPUPlayer)GetComponent(typeof(ArosCPUPlayer));
			tmp.enabled = true;
		}
		
		audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
		StartPosition.x = transform.position.x;
	}
	
	public GameObject MakeThrow (float forceZ, float forceY) {
		GameObject tmp = Ring;
		GameObject projectedRing;
		ArosRing ringScript;
		
		// The x position is the start x minus StartPosition.y times currentLine; y and z come from
		// this transform.
		Vector3 moveRing = new Vector3((StartPosition.x - StartPosition.y*currentLine), transform.position.y, transform.position.z);
		
		projectedRing = (GameObject)Instantiate(tmp, moveRing, Quaternion.identity);
		
		projectedRing.transform.Rotate(-270,0,0);
		
		ringScript = (ArosRing)projectedRing.GetComponent(typeof(ArosRing));
		
		ringScript.SetPlayerData(PlayerNumber, PlayerColor);
		ringScript.audioManager = audioManager;
		
		ringScript.makeRingSound();
		
		// Pushes up by 80 minus forceY and along negative z by 200 plus forceZ; a full human throw
		// of 590 gives a z force of -790.
		projectedRing.rigidbody.AddForce(new Vector3(0, (80 - forceY), (-200 - forceZ)));
		
		// The ring is removed after ringLife seconds whether or not it has landed.
		Destroy(projectedRing, ringLife);
		
		return projectedRing;
	}
	
	public void CreatePlayer(int newPlayerNumber, Color newPlayerColor, bool pType, string characterName) {	//Crea el jugador con todos sus atributos.
		PlayerNumber = newPlayerNumber;
		PlayerColor = newPlayerColor;
		playerType = pType;
	}
	
	public void MoveLine (int newValue) {
		// Keeps the lane in 0 to 3 by ignoring out-of-range moves rather than clamping: at lane 3,
		// MoveLine(1) does nothing. SetLine has no such check.
		if (currentLine + newValue >= 0 && currentLine + newValue < 4){
			currentLine += newValue;
		}
	}
	
	public int GetLine () {
		return currentLine;
	}
	
	public void SetLine(int newValue) {
		currentLine = newValue;
	}

	void OnDisable() {
		if(playerType) {
			ArosHumanPlayer Player = (ArosHumanPlayer)GetComponent(typeof(ArosHumanPlayer));
			
			if(Player)
			{
				Player.enabled = false;
			}
			
		}else {	
			ArosCPUPlayer Player = (ArosCPUPlayer)GetComponent(typeof(ArosCPUPlayer));
			
			if(Player)
			{
				Player.enabled = false;
			}
		}
	}
	
	public int GetPlayerNumber () {
		return PlayerNumber;
	}
}
