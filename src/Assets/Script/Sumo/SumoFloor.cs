/*
 * Acts as the kill zone: when a collider tagged Player enters the trigger during a running match,
 * that player is marked dead, the manager's player count drops by one, a falling sound plays and
 * the player's Lose routine runs.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Sumo/SumoFloor")]
public class SumoFloor : MonoBehaviour
{
    private SumoAudioContainer audioContainer;
    private SumoManager manager;
    private byte speed = 1;
    public AudioClip greatFalling;

    void Start()
    {
        audioContainer = FindObjectOfType(typeof(SumoAudioContainer)) as SumoAudioContainer;
        manager = FindObjectOfType(typeof(SumoManager)) as SumoManager;
    }

    void OnTriggerEnter(Collider info)
    {
        if (info.collider.CompareTag("Player"))
        {
            SumoPlayer player = info.collider.GetComponent(typeof(SumoPlayer)) as SumoPlayer;
            // The isDead check keeps a player that touches the trigger again from being counted
            // twice.
            if(!player.isDead)
            {
                if (manager.state == SumoManager.State.Running)
                {
                    player.isDead = true;
                    manager.numberOfPlayers--;
                    audioContainer.PlayGreatFallingSound(info.collider.transform);
                    player.moveSpeed = speed;
                    player.Lose();
                    player.lastPosition = player.transform.position;
                }
            }
        }
    }
}
