using UnityEngine;

[AddComponentMenu("Scripts/SaltaLaCuerda/SaltaLaCuerdaCPUPlayer")]
public class SaltaLaCuerdaCPUPlayer : MonoBehaviour
{

    private SaltaLaCuerdaPlayer player;
    private SaltaLaCuerdaManager manager;
    private Transform ropeRotator;
    private Vector3 initialRopePosition;
    private float currentRopeDistance;
    private Vector3 currentRopePosition;
    private float maxRopeDistance;
    private float currentSide;
    private int count;
    private float safeJump = 2.5f;
    public float minDistanceToReaction = 2.5f;
    public float maxDistanceToReaction = 2.8f;
    private bool launchGame = true;
    private float reactionDistance;

    void Start()
    {
        player = (SaltaLaCuerdaPlayer)GetComponent(typeof(SaltaLaCuerdaPlayer));
        manager = (SaltaLaCuerdaManager)FindObjectOfType(typeof(SaltaLaCuerdaManager));
        ropeRotator = GameObject.FindWithTag("Target").transform;
        initialRopePosition = ropeRotator.position;
        reactionDistance = Random.Range(minDistanceToReaction, maxDistanceToReaction);
    }

    // Watches the rope turning round the row of players: when it comes closer and reaches the reaction distance, the player jumps,
    // unless it is already nearer than a safe jump (the faster the rope, the farther it goes between two looks, and the more it is missed)
    void Update()
    {
        currentRopePosition = ropeRotator.position;
        // Copying the player's x leaves only the y and z offsets, so the distance is measured
        // across the row of players, not along it.
        currentRopePosition.x = transform.position.x;
        float distance = Vector3.Distance(currentRopePosition, transform.position);
        if (launchGame)
        {
            // Seeds the previous distance on the first frame so currentSide starts at 0 and no
            // jump fires.
            currentRopeDistance = distance;
            launchGame = false;
        }
        currentSide = distance - currentRopeDistance;
        currentRopeDistance = distance;
        maxRopeDistance = Mathf.Max(maxRopeDistance, distance);

        // A negative currentSide means the rope is approaching. With reactionDistance 2.7 the jump
        // fires between 2.7 and 2.5; a value under safeJump leaves an empty window and no jump.
        if (manager.state == SaltaLaCuerdaManager.State.Running && player.state == SaltaLaCuerdaPlayer.State.Idle
            && currentSide < 0 && currentRopeDistance <= reactionDistance && currentRopeDistance >= safeJump)
        {
            player.DoJump();
            count++;
            /* each jump reacts at another distance of the window */
            reactionDistance = Random.Range(minDistanceToReaction, maxDistanceToReaction);
        }
    }
}
