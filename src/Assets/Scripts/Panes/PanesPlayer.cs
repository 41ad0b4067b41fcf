using UnityEngine;

/// <summary>
/// Drag-and-drop of ingredients for one player. An ingredient is picked up from a table or from
/// this player's own bread, carried at the cursor, and dropped into a bread slot or onto one of
/// this player's placed ingredients.
/// </summary>
[AddComponentMenu("Scripts/Panes/PanesPlayer")]
public class PanesPlayer : MonoBehaviour {
	
	[HideInInspector]
	public CommonRemoteControl commonRemote;
	
	public int playerNumber;
	
	public PanesBread myBread;
	
	public PanesGameMaster myGameMaster;
	
	//	Toggle player control
	public bool activated;
	
	public bool holdingIngredient;

	//	Instantiated ingredient
	private GameObject ingredientHold;
	
	public GameObject[] checkParticles;
	
	public float rayDistance = 1000.0f;
	
	public float ingredientHoldDistance = 5.0f;
	
	public PanesTable[] ingredientTables = new PanesTable[4];
	
	private Ray myRay;
	
	public PanesGameState gameState;
	
	public AudioClip sndDrag;
	public AudioClip sndDrop;
	
	//	CPU: the breads and bread stations of the seats, the side the player moves along, the carried item
	public GameObject[] breads;
	public Transform[] breadStation;
	public bool horizontal;
	public GameObject item;
	
	private AudioManager sndManager;
	
	// Use this for initialization
	void Start () {
		//	Common remote
		commonRemote = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		
		sndManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
	}
	
	/// <summary>
	/// Destroys any carried ingredient and clears the flag. ingredientHold itself is not nulled
	/// here.
	/// </summary>
	public void DoResetPlayer(){
		if(ingredientHold) {
			Destroy(ingredientHold);
		}
		
		holdingIngredient = false;
	}
	
	//	Payload functions
	
	public bool DoHoldIngredient() {
		// Only one ingredient can be held at a time, and nothing is picked up while deactivated.
		if(holdingIngredient || !activated){
			return false;
		}
		
		//	Cursor position
		Vector2 cursorPosition = commonRemote.GetCursorPosition(playerNumber);
		//	Convert from GUI pixel to screen coordinates
		Vector3 cP_screenToWorld = new Vector3(cursorPosition.x, Screen.height - cursorPosition.y, 0.0f);
			
		//	Main camera
		Camera mainCam = Camera.main;
		
		//	Raycast
		Ray newRay = mainCam.ScreenPointToRay(cP_screenToWorld);
		
		RaycastHit hit = new RaycastHit();
		
		if(Physics.Raycast(newRay, out hit, rayDistance)) {
			//	Hit target
			if(hit.collider.tag == "Target") {
				// Another player's placed ingredient ends the pick-up with false. An ingredient
				// still on a table is recast from its own position along the cursor ray, so the
				// table behind it becomes the hit.
				PanesIngredient cIngredient = (PanesIngredient)hit.collider.GetComponent(typeof(PanesIngredient));
				//	Ingredients on bread
				if (cIngredient.onBread) {
					//	Right player
					if (cIngredient.playerNumber == playerNumber) {
						//		Remove ingredient from the one slot
						myBread.RemoveAnIngredient(hit.collider.gameObject);
						
						//	Store hold ingredient
						ingredientHold = hit.collider.gameObject;
						
						//	Turn on dragging
						ingredientHold.collider.isTrigger = true;
						
						// Set only after the ingredient has left its bread slot.
						holdingIngredient = true;
						
						//	Sound
						sndManager.Play(sndDrag, Camera.main.transform, 0.2f, 1.0f, false, false);
						
						//	Done
						return true;
					}
				} else {
					// Ingredients on table
					Physics.Raycast(cIngredient.transform.position, newRay.direction, out hit, rayDistance);
				}
			}
			
			//	Hit table
			if(hit.collider.tag == "Table") {
				//	Get the table component of the hit collider
				PanesTable cTable = (PanesTable)hit.collider.GetComponent(typeof(PanesTable));
				
				//		instantiate an itaam from the table
				ingredientHold = Instantiate(cTable.ingredientPrefab, cTable.transform.position, cTable.ingredientPrefab.transform.rotation) as GameObject;
				
				//		Turn on dragging
				ingredientHold.collider.isTrigger = true;
				
				//		Tell the ingredient who set it
				((PanesIngredient)(ingredientHold.GetComponent(typeof(PanesIngredient)))).playerNumber = playerNumber;
				
				// The copy spawns at the table, and Update moves it to the cursor from the next
				// frame on.
				holdingIngredient = true;
				
				//	Sound
				sndManager.Play(sndDrag, Camera.main.transform, 0.2f, 1.0f, false, false);
				
				return true;
			}
		
		}
		
		return false;
	}
	
	// Update is called once per frame
	void Update () {
		// While paused, the held ingredient stops following the cursor.
		if(Time.timeScale == 0.0f) {
			return;
		}
		
		//	If we have an ingredient
		if(holdingIngredient && ingredientHold && activated) {
	
			//	Cursor position
			Vector2 cursorPosition = commonRemote.GetCurrentPosition(playerNumber);
			
			//	Main camera
			Camera mainCam = Camera.main;
			
			// z is the distance in front of the camera. With ingredientHoldDistance 5, the
			// ingredient sits 5 units along the ray through the cursor pixel.
			Vector3 screenCoord = new Vector3(cursorPosition.x, cursorPosition.y, ingredientHoldDistance);
			Vector3 worldPoint = mainCam.ScreenToWorldPoint(screenCoord);
			
			ingredientHold.transform.position = worldPoint;
		}
	}
	
	/// <summary>
	/// Always returns false. The ray starts at the held ingredient, so ingredientHold must be set
	/// when this is called. Any release not accepted below ends by destroying the held ingredient.
	/// </summary>
	public bool DoReleaseIngredient() {
		if (!activated) {
			return false;
		}
		
		//	Cursor position
		Vector2 cursorPosition = commonRemote.GetCursorPosition(playerNumber);

		//	Main camera
		Camera mainCam = Camera.main;
		
		//	Raycast
		Ray newRay = mainCam.ScreenPointToRay(new Vector3(cursorPosition.x, Screen.height - cursorPosition.y, 0.0f));
		
		RaycastHit hit = new RaycastHit();
				
		if(Physics.Raycast(ingredientHold.transform.position, newRay.direction, out hit)) {
			//	Hit a goal slot
			if (hit.collider.tag == "Goal") {
				
				// The Goal collider's parent holds the PanesBread.
				PanesBread theBread = (PanesBread)(hit.collider.transform.parent.GetComponent(typeof(PanesBread)));
				//	Keep ingredient component
				PanesIngredient theIngredient = (PanesIngredient)(ingredientHold.GetComponent(typeof(PanesIngredient)));
				
				//	Check connexions
				if (theBread.playerNumber == playerNumber && theBread.DoCheckForAvailability(hit.collider)) {
					holdingIngredient = false;
					
					//	Accept or reject bread assign confirmation
					bool assigned = false;
					assigned = theBread.SetAnIngredient(ingredientHold, hit.collider);
					
					//	Accepted, fix the ingredient
					if (assigned) {
						ingredientHold.collider.isTrigger = false;
									
						//	Tell the ingredient it's on bread
						theIngredient.onBread = true;
					}
					// Dropping the reference here keeps the ingredient out of the Destroy at the
					// end, whether or not the bread assigned it.
					ingredientHold = null;
					
					
					sndManager.Play(sndDrop, Camera.main.transform);
					return false;					
				}
			}
			
			//		Hit target
			if(hit.collider.tag == "Target") {
				PanesIngredient cIngredient = (PanesIngredient)hit.collider.GetComponent(typeof(PanesIngredient));
				
				//	Ingredients on bread
				if (cIngredient.onBread && cIngredient.playerNumber == playerNumber) {
					//	Remove ingredient from the one slot
					int removedIngredient = myBread.RemoveAnIngredient(hit.collider.gameObject);
					
					//	Found collider
					if (removedIngredient > -1) {
						
						//	store a reference to the one to be destroyed
						GameObject lastIngredient = hit.collider.gameObject;
						
						
						//	(if new ingredient was set)
						bool assigned = false;
						// Swap: the held ingredient goes into the slot just freed. The replaced
						// one is destroyed only if that is accepted.
						assigned = myBread.SetAnIngredient(ingredientHold, myBread.colliders[removedIngredient]);
						//	Accepted, fix the new ingredient
						if (assigned) {
							
							((PanesIngredient)(ingredientHold.GetComponent(typeof(PanesIngredient)))).onBread = true;
			
							ingredientHold.collider.isTrigger = false;
							
							holdingIngredient = false;
							ingredientHold = null;
							
							//	Destroy removed object
							Destroy(lastIngredient);
							
							return false;
						}
						
					}
				}
			}
		}
		
		// Reached on a miss, a wrong tag, another player's bread or slot, or a rejected swap.
		holdingIngredient = false;
		Destroy(ingredientHold);
		return false;
	}
}
