/*
 * Sets up and runs the collapse of a table's floor. Awake wires up twenty sibling blocks named
 * Block1 to Block20; DestructBlock shakes the camera, rumbles living human players' remotes and
 * starts every block wobbling, then a coroutine lowers the blocks one after another, spawns a
 * stomp effect at each, and finally tells the manager to start the ring.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Sumo/SumoField")]
public class SumoField : MonoBehaviour
{
    private SumoAudioContainer audioContainer;
    private SumoPlayer[] players;
    [HideInInspector]
    public int tableNumber;
    [HideInInspector]
    public SumoManager manager;
    [HideInInspector]
    public Transform[] blocks;
    public bool enable = false;
    public GameObject floorStomp;
    public AudioClip platformFallingSound;
    public AudioClip[] blockFallingSounds;
    private Vector3 blocksHeight;
    private CommonRemoteControl rumble;

    void Awake()
    {
        enable = false;
        blocks = new Transform[20];
        players = FindObjectsOfType(typeof(SumoPlayer)) as SumoPlayer[];
        // Blocks are only looked up when the parent holds more than this object; DestructBlock and
        // its coroutine expect all twenty entries filled.
        if (transform.parent.childCount > 1)
        {
            for (int k = 1; k <= blocks.Length; k++)
            {
                blocks[k-1] = transform.parent.FindChild("Block" + k);
                blocks[k-1].gameObject.AddComponent("SumoBlock");
                blocks[k-1].gameObject.AddComponent("MeshCollider");
            }
        }
        // Takes only the last character of the parent's name, so a name ending in 7 gives table 7;
        // a name not ending in a digit makes int.Parse throw.
        tableNumber = int.Parse(transform.parent.name.Substring(transform.parent.name.Length - 1, 1));//-- get table's number from name
    }

    void Start()
    {
        audioContainer = FindObjectOfType(typeof(SumoAudioContainer)) as SumoAudioContainer;
    }

    public void DestructBlock()
    {
        //-- shake the camera
        (FindObjectOfType(typeof(SumoCameraController)) as SumoCameraController).Shake();
        for (int i = 0; i < players.Length; i++)
        {
            if (!players[i].isDead)
            {
                if (players[i].GetComponent(typeof(SumoHumanPlayer)))
                {
                    rumble = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
                    rumble.DoWiimoteRumble(players[i].playerNumber - 1, 1.5f);
                }
            }
        }
        //-- iterate over floor's blocks to let them fall at different times.
        for (int i = blocks.Length - 1; i > -1; i--)
        {
            (blocks[i].gameObject.GetComponent(typeof(SumoBlock)) as SumoBlock).EnableAnimation(Random.Range(0.1f, 0.5f));
        }

        // The coroutine waits 2 s, covering the random 0.1 to 0.5 s wobble delays set just above,
        // before lowering any block.
        StartCoroutine(DestructBlockCoroutine());
    }

    IEnumerator DestructBlockCoroutine()
    {
        audioContainer.PlayPlateformSound(transform);
        yield return new WaitForSeconds(2f);

        for (int i = 0; i < blocks.Length; i++)
        {
            (blocks[i].gameObject.GetComponent(typeof(SumoBlock)) as SumoBlock).DisableAnimation();
            audioContainer.PlayBlockSound(blocks[i].transform);

            // Each block drops one local z unit per wait and is then snapped to exactly -0.1,
            // removing any overshoot from the last step; blocks finish strictly in array order.
            while (blocks[i].transform.localPosition.z > -0.1)
            {
                blocks[i].transform.Translate(Vector3.forward * -1f);
                yield return new WaitForSeconds(0.001f);
            }

            blocksHeight = blocks[i].localPosition;
            blocksHeight.z = -0.1f;
            blocks[i].localPosition = blocksHeight;
            Vector3 particlePos = blocks[i].FindChild("Helper").position;
            Instantiate(floorStomp, particlePos, blocks[i].rotation);
        }

        (FindObjectOfType(typeof(SumoCameraController)) as SumoCameraController).StopShake();
        // Only after all twenty blocks have settled is the shake stopped and the ring started.
        manager.StartRing();
    }
}
