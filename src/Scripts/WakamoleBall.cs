/*
 * Tints a player's ball with that player's color: Start finds the WakamolePlayer two levels up the
 * hierarchy and copies manager.playersColors at playerNumber - 1 into the renderer's material.
 */
using UnityEngine;

[AddComponentMenu("Scripts/WakaMole/WakamoleBall")]
public class WakamoleBall : MonoBehaviour
{
	WakamoleManager manager;
	WakamolePlayer player;
	int playerNumber;
	Material material;
	Color color;
	
	void Start()
	{
		material = ((base.GetComponent(typeof(SkinnedMeshRenderer))) as SkinnedMeshRenderer).material;
		player = (transform.parent.parent.GetComponent(typeof(WakamolePlayer))) as WakamolePlayer;
		playerNumber = player.playerNumber;
		manager = player.manager;		
		color = manager.playersColors[playerNumber-1];
		
		material.color = color;
	}
	
}
