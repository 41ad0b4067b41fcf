/*
 * Sets up the match's players in Awake from the GameStateMaster's selection. For each slot in
 * players, selectedPlayers[i] sets the LaTraesPlayer controller type and picks the character
 * prefab, which is instantiated as a child at the slot's origin.
 */
using UnityEngine;

public class LaTraesPlayerManager : MonoBehaviour {

	public Transform[] players;
	public Transform[] characterPrefabs;
	private GameStateMaster gameStateMaster;
	
	void Awake () {
		GameStateMaster gameStateMaster = (GameStateMaster) GameObject.Find ("/GameStateMaster").GetComponent(typeof(GameStateMaster));
		// Without a GameStateMaster, the slots keep their scene setup.
		if (!gameStateMaster) return;
		selectedPlayer[] selectedPlayers = gameStateMaster.getSelectedPlayers ();
		for (short i=0; i<players.Length; i++) {
			LaTraesPlayer player = (LaTraesPlayer) players[i].GetComponent(typeof(LaTraesPlayer));
			if(player){
				if(selectedPlayers[i].npcPlayer)
					player.ControllerType = LTControllerType.Human;
				else
					player.ControllerType = LTControllerType.AI;
			}
			// characterNumber indexes characterPrefabs directly, so the array order must match it,
			// and selectedPlayers needs at least as many entries as players.
			Transform characterPlayer = Instantiate (characterPrefabs [(int)selectedPlayers [i].characterNumber]) as Transform;
			characterPlayer.parent = players [i];
			characterPlayer.localPosition = Vector3.zero;
			characterPlayer.localRotation = Quaternion.identity;
		}
	}
}
