/*
 * Reads a Wii controller each frame from the slot matching the player number minus one, turns the
 * nunchuk stick or the D-pad into a per-axis direction of -1, 0 or 1, and both turns the player
 * toward it and pushes its rigidbody, only while the match runs and the player is alive.
 */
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

    void Update()
    {
        if (manager.state != SumoManager.State.Running || player.isDead)
            return;

        //-- steer with the nunchuk's stick, or with the D-pad of the remote held sideways
        remote = WiiInput.GetControllerState((uint)(playerNumber - 1));
        directionMovement = Vector3.zero;
        if (remote.deviceType == WiiDevType.Nunchuk)
        {
            Vector2 stick = remote.nunchuk.stick;
            // The stick must pass ±0.5 on an axis to count, e.g. stick (0.7, -0.2) gives direction
            // (1, 0, 0).
            directionMovement.x = (stick.x > forwardNunchukVelocity) ? forwardVelocity :
                                  (stick.x < backwardNunchukVelocity) ? backwardVelocity : 0.0f;
            directionMovement.z = (stick.y > forwardNunchukVelocity) ? forwardVelocity :
                                  (stick.y < backwardNunchukVelocity) ? backwardVelocity : 0.0f;
        }
        else
        {
            if (remote.GetButton(WiiButton.Left)) directionMovement.x = backwardVelocity;
            // Right and Up are checked after Left and Down, so holding opposite buttons resolves
            // to Right or Up.
            if (remote.GetButton(WiiButton.Right)) directionMovement.x = forwardVelocity;
            if (remote.GetButton(WiiButton.Up)) directionMovement.z = forwardVelocity;
            if (remote.GetButton(WiiButton.Down)) directionMovement.z = backwardVelocity;
        }

        //-- the ball turns toward the direction and is pushed there, up to maxSpeed
        player.SetDirection(directionMovement);
        // Force is only added below a speed of 12, capping how fast input alone can accelerate the
        // ball.
        if (rigidbody.velocity.magnitude < maxSpeed)
            rigidbody.AddForce(directionMovement * moveSpeed, ForceMode.Force);
    }
}
