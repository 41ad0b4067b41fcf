/*
 * Holds the prefab that a player instantiates and drags when clicking this table.
 */
using UnityEngine;

public class PanesTable : MonoBehaviour {
	
	public GameObject ingredientPrefab;
	//Ingredient No.
	public int ingredientID;
}
