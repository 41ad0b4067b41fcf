using UnityEngine;

[RequireComponent(typeof(SumoPlayer))]
[AddComponentMenu("Scripts/Sumo/SumoHumanPlayer")]
public class SumoHumanPlayer : MonoBehaviour
{
    private SumoManager manager;
    private SumoPlayer player;
    private float maxSpeed = 12f;
    private float moveSpeed = 0.1f;
    private float backwardNunchukVelocity = -0.5f;
    private float forwardNunchukVelocity = 0.5f;
    private float backwardVelocity = -1.0f;
    private float forwardVelocity = 1.0f;
    private int playerNumber;
    private WiiRemote remote;
    private Vector3 directionMovement;

    void Start()
    {
        manager = FindObjectOfType(typeof(SumoManager)) as SumoManager;
        player = GetComponent(typeof(SumoPlayer)) as SumoPlayer;
        playerNumber = player.playerNumber;
        directionMovement = Vector3.zero;
    }
}
