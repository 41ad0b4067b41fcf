using UnityEngine;
using System.Collections;

public class Pinata2Controller : MonoBehaviour {

	public Transform []	pinataTypes;				// Different pinatas to spawn
	public Transform	player;						// Reference to player character
	public Pinata2GameState gameState;

	private Pinata2Effects currPinata;				// Currently spawned pinata

	private float initialHeight;
	private bool isAerial;
	private int totalLife;
	
	public float		chanceOfAir			= 10;	// Chance of the pinata being aerial
	public float		minAirHitHeight		= 0.3f;	// Minimum height the remote has to be in so aerial pinatas can be hit
	public float		pinataCooldown		= 0.3f;
	public int			hitPoints			= 100;

	private float		extraHeight		= 0.6f;		// Extra height of aerial pinatas
	private float		spawnAnimationTime	= 0.2f;


	/* Damage dealing methods */

	// Deals damage to the current pinata and checks if it's appropriate to destroy it
	public void DoTakeDamage(int damage) {
		// Aerial pinatas ignore any hit made while the player is below minAirHitHeight.
		if (isAerial) {
			if (player.position.y < minAirHitHeight) {
				return;
			}
		}
		
		// A killing blow is not subtracted, because the life is replaced for the next pinata.
		if (damage >= hitPoints) { DestroyPinata(); }
		else if (currPinata) { 
			// Integer division before the floor, so damage 15 against totalLife 200 sends 7.
			// totalLife must be nonzero.
			currPinata.DoGetHit( Mathf.FloorToInt(100*damage/totalLife) );	// Add visual damage based on hit percentage
			hitPoints -= damage;											// Subtract the damage to the life
		}
	}

	public bool IsAerial() { return isAerial; }

	/* Initial methods */
	void Start () {
		totalLife = hitPoints;
		initialHeight = transform.position.y;
	}

	/* Spawn-related methods */

	void OnGameStart () {
		SpawnRandomPinata();
	}

	// Destroys the current pinata and spawns a random one
	void DestroyPinata() {
		gameState.AddPlayerPoint( ((Pinata2PlayerActions)player.GetComponent(typeof(Pinata2PlayerActions))).playerNumber - 1 );
		// The next pinata takes its life from the game state, and totalLife follows it so
		// percentages stay relative to that life.
		hitPoints = gameState.GetCurrentLife();
		totalLife = hitPoints;
		currPinata.DoDie();
		SpawnRandomPinata();
	}
	

	// Spawns a random pinata
	void SpawnRandomPinata() {
		if (pinataTypes.Length == 0) { return; }
		
		int pinataType = Random.Range(0,pinataTypes.Length);		// Decide the next pinata to spawn
		StartCoroutine(SpawnPinata(pinataType));
		
		// Draws 0 to 99, so chanceOfAir acts as a percent: 10 makes about one spawn in ten aerial.
		pinataType = Random.Range(0,100);									// Decide if it's an aerial pinata or not
		Vector3 auxPosition = transform.position;
		// Resets from initialHeight so extraHeight never stacks across aerial spawns.
		auxPosition.y = initialHeight;
		if (pinataType < chanceOfAir) {									// If it is, set the height to the appropiate one
			isAerial = true;
			auxPosition.y += extraHeight;
		}
		else {
			isAerial = false;
		}
		transform.position = auxPosition;
	}

	void ChangeLayerRecursive(GameObject objet, int layer)
	{
		objet.layer = layer;
		for (short i = 0; i < objet.transform.childCount; i++) {
			ChangeLayerRecursive(objet.transform.GetChild(i).gameObject, layer);
		}
	}

	IEnumerator SpawnPinata(int type) {					// Spawns a pinata
		// With the defaults, the new pinata appears 0.1 s after the call.
		yield return new WaitForSeconds (pinataCooldown - spawnAnimationTime); 

		Transform pinata = (Transform)Instantiate(pinataTypes[type]);	// Instantiate it and set its position
		pinata.parent = transform;
		pinata.localPosition = Vector3.zero;
		pinata.localRotation = Quaternion.identity;
		
		ChangeLayerRecursive( pinata.gameObject, gameObject.layer );	// Set the current layer
		
		currPinata = (Pinata2Effects)pinata.GetComponent(typeof(Pinata2Effects));	// Get a reference to it
		// A prefab without Pinata2Effects is discarded and currPinata stays null.
		if (!currPinata) { Destroy(pinata.gameObject); }
		yield return new WaitForSeconds (spawnAnimationTime); 
	}

}
