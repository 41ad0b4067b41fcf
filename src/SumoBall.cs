/*
 * Tints the ball's skinned mesh with its owning player's color once at start.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Sumo/SumoBall")]
public class SumoBall : MonoBehaviour {
	SumoManager manager;
	SumoPlayer player;
	Material	material;
	Color		color;
	int			playerNumber;
	
	void Start() {
		material		= (GetComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer).material;
		// The SumoPlayer is on the grandparent transform.
		player			= transform.parent.parent.GetComponent(typeof(SumoPlayer)) as SumoPlayer;
		playerNumber	= player.playerNumber;
		manager			= player.manager;
		// playerNumber counts from 1, so player 1 takes playersColors[0].
		color			= manager.playersColors[playerNumber - 1];
		material.color	= color;
	}
}
