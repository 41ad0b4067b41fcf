using UnityEngine;

public class PanesBread : MonoBehaviour {

	/// <summary>
	/// ingredients and colliders are parallel arrays. Slot i's ingredient is placed at
	/// colliders[i]'s position.
	/// </summary>
	public GameObject[] ingredients;
	public Collider[] colliders;

	//for playingindividual sounds for each character
	public int playerNumber;

	public AudioClip sndBreadReset;
	//to trigger sound effects depending on emotion
	private AudioManager sndManager;






	// Use this for initialization
	void Start () {
		sndManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
	}

	public void DoReset(){


		// Only player 5 plays the reset sound. Other players reset silently.
		if(playerNumber == 5){
			sndManager.Play(sndBreadReset, Camera.main.transform);
		}




		for(int i = 0; i< ingredients.Length; i++){

			if(ingredients[i] != null) {
				Destroy(ingredients[i]);
				ingredients[i] = null;
			}

		}




	}

	public bool DoCheckForAvailability(Collider colInfo){

		int number = -1;
		// There is no break, so if a collider appears twice the last index wins. An unknown
		// collider leaves -1 and the method returns false.
		for(int i=0; i < colliders.Length;i++){

			// Dependiendo de cual colision

			if(colliders[i] == colInfo) {
				number = i;
			}
		}

		if(number == -1){
			return false;
		}

		// Checa si hay ingrediente en esa posición o no.
		if(ingredients[number]==null){
			//Nochay Ingrediente
			return true;
		}

		return false;
	}

	public bool SetAnIngredient(GameObject ingredient, Collider colInfo){

		int number = -1;
		for(int i=0; i < colliders.Length;i++){
			// Dependiendo de cual colision
			if(colliders[i] == colInfo){
				number = i;
			}
		}

		if(number == -1){
			return false;
		}

		// Checa si hay ingrediente en esa posición o no.
		if(ingredients[number]==null){
			//Nochay Ingrediente
			ingredients[number] = ingredient;
			ingredients[number].transform.position = colliders[number].transform.position;
			return true;

		}

		return false;
	}

	/// <summary>
	/// Returns the freed slot index, or -1 if the ingredient is not on this bread.
	/// </summary>
	public int RemoveAnIngredient(GameObject ingredient){

		for(int i=0; i < ingredients.Length;i++){
			if(ingredients[i] == ingredient){
				ingredients[i] = null;
				return i;
			}
		}


		return -1;
	}

	/// <summary>
	/// Every master slot must be filled and have the same ID in this bread; an empty slot on either
	/// side fails. An empty master array always matches. This bread needs at least as many slots as
	/// the master.
	/// </summary>
	public bool CompareWithMasterBread(PanesBread masterBread)
	{
		int match = 0;
		for(int i = 0; i< masterBread.ingredients.Length; i++){

			if(ingredients[i] != null && masterBread.ingredients[i] != null) {

				PanesIngredient thisIngredient = (PanesIngredient)ingredients[i].GetComponent(typeof(PanesIngredient));
				PanesIngredient masterIngredient = (PanesIngredient)masterBread.ingredients[i].GetComponent(typeof(PanesIngredient));


				if(thisIngredient.ID == masterIngredient.ID){
					match ++;
				}
			}

		}

		if(match == masterBread.ingredients.Length){
			return true; // Pon Animación de Happy

		}else{
			return false; // Pon Animación de Sad
		}

	}

}
