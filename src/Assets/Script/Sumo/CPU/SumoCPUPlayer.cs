/*
 * Drives a computer opponent: a coroutine, every 0.01 s, picks a random living player or active
 * floor block as target and turns the vector toward it, or toward the ring centre when too far
 * out, into a per-axis direction, while Update pushes the rigidbody along that direction every
 * 0.07 s. The two loops share only directionMovement, so the ball keeps its last heading between
 * decisions. The coroutine ends once the player is dead.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Sumo/SumoCPUPlayer")]
[RequireComponent(typeof(SumoPlayer))]
public class SumoCPUPlayer : MonoBehaviour
{
    private SumoManager manager;
    private SumoPlayer player;
    private bool isTargetAPlayer = false;
    private bool lookingForTarget = true;
    public Transform target;
    private Vector3 directionMovement = Vector3.zero;
    private Vector3 path = Vector3.zero;
    private byte offsetOfDistance = 0;
    private float moveSpeed = 1.0f;
    private byte directionMovementFactor = 4;
    private bool nextPush = false;
    private float timeOfWaiting = 0.01f;
    private byte minTargetDistance = 1;
    public enum State
    { Waiting = 100, Scanning, Attacking, Guarding }
    private float timeDelay = 0.07f;
    private float timeSleep;
    public bool on;

    void Start()
    {
        manager = FindObjectOfType(typeof(SumoManager)) as SumoManager;
        player = GetComponent(typeof(SumoPlayer)) as SumoPlayer;
        StartCoroutine(IACoroutine());
    }

    IEnumerator IACoroutine()
    {
        while(!player.isDead)
        {
            yield return new WaitForSeconds(timeOfWaiting);
            if (manager.state == SumoManager.State.Running)
            {
                if (lookingForTarget)
                {
                    ScanPlayers();
                }
                else
                {
                    path = Vector3.zero;

                    // offsetOfDistance is 0, so dif is the plain distance the manager measures
                    // from the centre; beyond the player's death margin the target is ignored and
                    // the ball heads back to the centre.
                    float dif = manager.GetCurrentDistance(transform.position) - offsetOfDistance;
                    if (dif > player.minDistanceToDead)
                    {
                        path = manager.center.position - transform.position;
                    }
                    else
                    {
                        // Getting within 1 unit of the target, or finding it dead or inactive,
                        // sends the AI back to scanning on the next tick.
                        if (Vector3.Distance(transform.position, target.position) > minTargetDistance)
                        {
                            if (isTargetAPlayer)
                            {
                                SumoPlayer otherOne = target.GetComponent(typeof(SumoPlayer)) as SumoPlayer;
                                if (!otherOne.isDead) path = target.position - transform.position;
                                else lookingForTarget = true;
                            }
                            else
                            {
                                // Block targets are the Helper child, so the SumoBlock is read
                                // from its parent.
                                SumoBlock blockTarget = target.parent.GetComponent(typeof(SumoBlock)) as SumoBlock;
                                if (blockTarget.isActive) path = target.position - transform.position;
                                else lookingForTarget = true;
                            }
                        }
                        else
                        {
                            path = Vector3.zero;
                            lookingForTarget = true;
                        }
                    }
                    path.y = 0.0f;

                    // Each axis becomes the sign of the path times moveSpeed, e.g. path (3, 0, -2)
                    // gives (1, 0, -1), so diagonal moves have a larger magnitude than straight
                    // ones.
                    directionMovement.z = (path.z > 0) ? moveSpeed :
                                    (path.z < 0) ? -moveSpeed : 0.0f;
                    directionMovement.x = (path.x > 0) ? moveSpeed :
                                    (path.x < 0) ? -moveSpeed : 0.0f;

                    yield return new WaitForSeconds(timeOfWaiting);
                }
            }
        }
    }

    void Update()
    {
        if(manager.state == SumoManager.State.Running)
        {
            // nextPush stays false, so every 0.07 s the direction is applied at a quarter of its
            // size, e.g. (1, 0, -1) becomes a force of (0.25, 0, -0.25).
            if ((Time.time - timeSleep > timeDelay) && !nextPush)
            {
                player.SetDirection(directionMovement);
                rigidbody.AddForce(directionMovement / directionMovementFactor, ForceMode.Force);
                timeSleep = Time.time;
            }
        }
    }

    public void ScanPlayers()
    {
        // Integer Random.Range excludes the upper bound, so 1 to 8 gives four even values out of
        // eight: a player or a block target with equal odds.
        if (Random.Range(1, 9) % 2 == 0)//...or it will target a block -> random between 1 and 8
        {
            isTargetAPlayer = true;
            SumoPlayer[] players = FindObjectsOfType(typeof(SumoPlayer)) as SumoPlayer[];
            // Tries random indices as many times as there are entries, so it can miss a valid
            // target; lookingForTarget then stays true and the scan repeats on the next tick.
            for (int k = 0; k < players.Length; k++)//-- look it quickly and randomly
            {
                int j = Random.Range(0, players.Length);
                if (!players[j].isDead)//-- if found an active player (player_a)
                {
                    lookingForTarget = false;
                    target = players[j].transform;
                    return;
                }
            }
        }
        else
        {
            isTargetAPlayer = false;
            SumoBlock[] blocks = FindObjectsOfType(typeof(SumoBlock)) as SumoBlock[];
            for (int k = 0; k < blocks.Length; k++)//-- look it quickly and randomly
            {
                int j = Random.Range(0, blocks.Length);
                if (blocks[j].isActive)//-- if found an active block
                {
                    lookingForTarget = false;
                    target = blocks[j].transform.Find("Helper");
                    return;
                }
            }
        }
    }
}
