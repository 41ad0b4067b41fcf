/*
 * On Awake, places each of the four players' chosen character objects under that player's
 * container, then destroys its own object.
 */
using UnityEngine;

public class CharacterLoader : MonoBehaviour {

	public Transform[] characterPrefabs;
	public Transform[] parentContainer;
	private GameStateMaster gameStateMaster;

	// Use this for initialization
	void Awake () {
		GameObject gameStateMasterObject = GameObject.Find("GameStateMaster");
		gameStateMaster = (GameStateMaster) gameStateMasterObject.GetComponent (typeof(GameStateMaster));
		selectedPlayer[] tempPlayers = gameStateMaster.getSelectedPlayers();

		byte tempCharNumber;
		for (byte i=0; i<4; i++) {
			tempCharNumber = (byte) tempPlayers[i].characterNumber;
			
			Vector3 tempVec = characterPrefabs[tempCharNumber].position;
			// Only the height is kept, so a character at (5, 1.2, -4) ends at local (0, 1.2, 0).
			// If two players chose the same character, the later slot gets it.
			tempVec.x = 0;
			tempVec.z = 0;
			characterPrefabs[tempCharNumber].parent = parentContainer[i];
			characterPrefabs[tempCharNumber].localPosition = tempVec;
			characterPrefabs[tempCharNumber].localRotation = Quaternion.identity;
		}
		Destroy (gameObject);
	}

}
