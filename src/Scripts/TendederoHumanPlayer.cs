using UnityEngine;

[RequireComponent(typeof(TendederoPlayer))]
public class TendederoHumanPlayer : MonoBehaviour 
{
	TendederoManager manager;
	TendederoPlayer player;
	UnityEngine.WiiRemote remote;
	int playerNumber;
	float minNunchukVelocity;
	float speed;
	Vector3 currForce;
	bool madeThrow;
	float rightEdge;
	float leftEdge;
	
	void Start () 
	{
		player = GetComponent(typeof(TendederoPlayer)) as TendederoPlayer;

		playerNumber = player.playerNumber;
		manager = player.manager;
		leftEdge = player.leftEdge;
		rightEdge = player.rightEdge;
	}
}
