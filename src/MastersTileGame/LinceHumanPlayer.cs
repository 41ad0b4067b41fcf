/*
 * Lets a person play: each frame while the manager is Running it reads the Wii remote at this
 * player's zero-based index, updates the player's position and selects a card on an A or B press.
 */
using UnityEngine;


[AddComponentMenu("Scripts/Lince/LinceHumanPlayer")]
[RequireComponent(typeof(LincePlayer))]
public class LinceHumanPlayer : MonoBehaviour
{
    LinceManager manager;
    LincePlayer player;
    int playerNumber;
    WiiRemote remote;

    void Start()
    {
        manager = FindObjectOfType(typeof(LinceManager)) as LinceManager;
        player = gameObject.GetComponent(typeof(LincePlayer)) as LincePlayer;
        playerNumber = player.playerNumber;
    }

    void Update()
    {
        if (manager.state == LinceManager.State.Running)
        {
            remote = WiiInput.GetControllerState((uint)(playerNumber - 1));
            player.SetPlayerPosition();
            if (remote.GetButtonDown(WiiButton.B) || remote.GetButtonDown(WiiButton.A))
            {
                player.SelectCard();
            }
        }
    }
}
