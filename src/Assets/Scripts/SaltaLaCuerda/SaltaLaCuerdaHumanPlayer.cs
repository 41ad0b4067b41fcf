/*
 * Lets a human press A or B on the Wii remote to make its player jump, but only while the game is
 * Running and the player is Idle.
 */
using UnityEngine;

[AddComponentMenu("Scripts/SaltaLaCuerda/SaltaLaCuerdaHumanPlayer")]
[RequireComponent(typeof (SaltaLaCuerdaPlayer))]
public class SaltaLaCuerdaHumanPlayer : MonoBehaviour {

    private SaltaLaCuerdaManager manager;
    private SaltaLaCuerdaPlayer player;
    private int playerNumber;
    private WiiRemote remote;
    // Use this for initialization
    void Start()
    {
        player = (SaltaLaCuerdaPlayer)GetComponent(typeof(SaltaLaCuerdaPlayer));
        playerNumber = player.playerNumber;
        manager = player.manager;
    }

	// Update is called once per frame
	void Update ()
	{
        if (manager.state == SaltaLaCuerdaManager.State.Running && player.state == SaltaLaCuerdaPlayer.State.Idle)
        {
            // Player numbers are 1-based and controller channels 0-based, so player 1 reads
            // channel 0.
            remote = WiiInput.GetControllerState((uint)(playerNumber - 1));
            if (remote.GetButtonDown(WiiButton.A) || remote.GetButtonDown(WiiButton.B))
            {
                player.DoJump();
            }
        }
	}
}
