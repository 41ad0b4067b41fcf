using UnityEngine;
using System.Collections;

public class PanesCPUPlayer : MonoBehaviour {
	
	private PanesPlayer playerScript;

	// Player Number
	public int playerNumber;

	// variable
	private float moveTime = .01f;
	private float moveSpeed = 7.0f;
	private float minMoveSpeedRange = 4.0f;
	private int curIngredient = 0;

	// CPU States
	public bool waiting = false;
	public bool moving = false;
	public bool seeking = false;

	private float tableProximityDetection=5.0f;

	private float mistakePercent=.4f;

	private bool stopAllDone = false;

	// Use this for initialization
	void Start () {
		//Get Script (We just get one for all cause they'll behave the same)
		playerScript = (PanesPlayer)GetComponent(typeof(PanesPlayer));
		// Runs once and picks a floor between 4 and 7, so each CPU gets its own lowest speed.
		minMoveSpeedRange = UnityEngine.Random.Range(minMoveSpeedRange, moveSpeed);

		StartCoroutine(DoWaitForActivation());
	}

	IEnumerator DoWaitForActivation (){

		waiting = true;
		moving = false;
		seeking = false;

		//Random Velocity
		moveSpeed = UnityEngine.Random.Range(minMoveSpeedRange, moveSpeed);

		curIngredient = 0;

		// Polls every 0.1 s until activated. Setting stopAllDone ends the chain.
		yield return new WaitForSeconds(.1f);

		if(playerScript.activated){
			//Start Animation
			if(!stopAllDone){
				StartCoroutine(DoSeekAnIngredient());
			}
		}else{
			if(!stopAllDone){
				StartCoroutine(DoWaitForActivation());
			}
		}
	}

	// Load a correct game Ingredient
	IEnumerator DoSeekAnIngredient(){

		waiting = false;
		moving = false;
		seeking = true;

		//	The master bread is empty while the breads change: wait for the next one
		if(!playerScript.activated){
			StartCoroutine(DoWaitForActivation());
			yield break;
		}

		//check if it's my target or not
		bool isMyTarget = (UnityEngine.Random.Range(0f,1f) > mistakePercent ? true : false);
		
		// Which Ingredient to move to??
		int lastIngredientID = ((PanesIngredient)playerScript.gameState.masterBread.ingredients[curIngredient].GetComponent(typeof(PanesIngredient))).ID;
		
		// A mistake targets the next ID and wraps after the last index, so with four ingredients
		// ID 3 becomes 0.
		if(!isMyTarget)
			lastIngredientID = (lastIngredientID == playerScript.gameState.masterBread.ingredients.Length-1?0:lastIngredientID+1);
		
		//Get Table with that ID
		PanesTable tableTarget = null;
		// If several tables share the ID the last one wins. If none matches, tableTarget stays
		// null.
		for (int i=0; i < playerScript.ingredientTables.Length; i++){				
			if(playerScript.ingredientTables[i].ingredientID == lastIngredientID){
				tableTarget = playerScript.ingredientTables[i];
			}
		}
		
		yield return new WaitForSeconds(.1f);
		
		if(playerScript.activated){
			
			// Mover al siguiente ingrediente
			if(!stopAllDone)
			{
				StartCoroutine(DoMoveToTarget(tableTarget.transform, false, isMyTarget));
			}
			
		}else{
			if(!stopAllDone){
				StartCoroutine(DoWaitForActivation());
			}
		}
		
	}


	// For movement
	IEnumerator DoMoveToTarget(Transform move_Target, bool movingToBread, bool isACorrectMovement){

		//get bread to compare
		GameObject CPUBread = (GameObject)playerScript.breads[playerNumber];
		// Each CPU works on the bread at its own playerNumber index.
		PanesBread NPCBread = (PanesBread)CPUBread.GetComponent(typeof(PanesBread));

		// variables for animation
		Vector2 movingTo; //EndPos
		Vector2 movingFrom; //Initial Pos

		//Check which one is your current player position

		if(!playerScript.horizontal){
			//Vertical
			movingTo = move_Target.position + new Vector3(-1, 0, UnityEngine.Random.Range(-1f,1f));
			movingFrom = playerScript.gameObject.transform.position;
		}else{
			//Horizontal
			movingTo = move_Target.position + new Vector3(UnityEngine.Random.Range(-1f,1f),0, -1);
			movingFrom = playerScript.gameObject.transform.position;
		}

		//Movement Stuff
		moveTime = Vector2.Distance(movingFrom, movingTo)/moveSpeed;

		// The distance check uses only the x and y parts of the positions. The loop ends once the
		// player is as far from movingFrom as the target is.
		while(Vector2.Distance(movingFrom, playerScript.gameObject.transform.position) < Vector2.Distance(movingFrom, movingTo)){

			moving = true;
			waiting = false;
			seeking = false;

			//Move player to Pickable Item
			if(!playerScript.horizontal){
				playerScript.gameObject.transform.position +=new Vector3(0, Vector2.Distance(movingFrom, movingTo)/moveTime*Time.deltaTime, 0);
			}else{
				playerScript.gameObject.transform.position +=new Vector3(Vector2.Distance(movingFrom, movingTo)/moveTime*Time.deltaTime,0, 0);
			}

			// A zero-second wait resumes on the next frame.
			yield return new WaitForSeconds(0f);
		}

		//Check which one is your current player position
		if(!playerScript.horizontal){
			//Vertical
			playerScript.gameObject.transform.position = new Vector3(move_Target.position.x -1, move_Target.position.y, move_Target.position.z);
		}else{
			//Horizontal
			playerScript.gameObject.transform.position = new Vector3(move_Target.position.x, move_Target.position.y, move_Target.position.z-1);
		}

		//Set the script to force stop
		if(movingToBread){
			playerScript.item.transform.position = move_Target.position;
		}

		//If this is not the correct movement
		// Go to a random new place
		if(!isACorrectMovement)
		{
			// The sidestep after a wrong table covers 1 unit in 0.1 s.
			moveTime = 0.1f;
			
			if(!playerScript.horizontal){
				movingTo = playerScript.gameObject.transform.position +new Vector3(0, 1.0f,0); //EndPos
				movingFrom = playerScript.gameObject.transform.position; //Initial Pos
			}else{
				movingFrom = playerScript.gameObject.transform.position; //Initial Pos
				movingTo = playerScript.gameObject.transform.position +new Vector3(1.0f,0, 0); //EndPos
			}

			while(Vector2.Distance(movingFrom, playerScript.gameObject.transform.position) < Vector2.Distance(movingFrom, movingTo)){
				
				//Move player to Pickable Item
				if(!playerScript.horizontal){
					playerScript.gameObject.transform.position +=new Vector3(0, Vector2.Distance(movingFrom, movingTo)/moveTime*Time.deltaTime, 0);
				}else{
					playerScript.gameObject.transform.position +=new Vector3(Vector2.Distance(movingFrom, movingTo)/moveTime*Time.deltaTime,0, 0);
				}

				yield return new WaitForSeconds(0f);
			}
		}

		//If this is the Ingredient Table and correct movement
		if(!movingToBread && isACorrectMovement){
			//Check again which one is your current player position

			playerScript.item.transform.position = move_Target.position;


			//	The table's ingredient on the bread's next slot
			if(playerScript.activated)
				NPCBread.SetAnIngredient((GameObject)Instantiate(((PanesTable)move_Target.GetComponent(typeof(PanesTable))).ingredientPrefab), NPCBread.colliders[curIngredient]);

			// curIngredient advances only after a correct placement, so a wrong table does not use
			// up a slot.
			curIngredient ++;



			if(playerScript.horizontal){
				// Moves 0.2 units further for each ingredient placed so far.
				playerScript.gameObject.transform.position += new Vector3(curIngredient*0.2f, 0,0);
			}else{
				playerScript.gameObject.transform.position += new Vector3(0,-curIngredient*0.2f,0);
			}
			
			// If it has reach all ingredients
			if(curIngredient == NPCBread.ingredients.Length){
				bool correctBread = NPCBread.CompareWithMasterBread(playerScript.gameState.masterBread);
				StartCoroutine(DoMoveToTarget(((Component)playerScript.breadStation[playerNumber]).gameObject.transform, true, correctBread));
			}else{
				StartCoroutine(DoSeekAnIngredient());
			}
		}

		//	After a wrong table seek again; after the bread station (a wrong bread thrown away) wait for the next bread
		if(!stopAllDone && (movingToBread || !isACorrectMovement)){
			// A wrong bread is emptied before waiting for the next one; a correct bread keeps its
			// ingredients.
			if(movingToBread && !isACorrectMovement) NPCBread.DoReset();
			StartCoroutine(movingToBread ? DoWaitForActivation() : DoSeekAnIngredient());
		}
	}

	/// <summary>
	/// Only blocks new coroutines from starting. A coroutine already running finishes its current
	/// pass.
	/// </summary>
	public void Stop(){
		stopAllDone = true;
	}
}
