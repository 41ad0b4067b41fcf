using UnityEngine;

// Controle do jogador humano: controle remoto na horizontal, o direcional escolhe e gira os anéis
public class AnimalarioHumanPlayer : MonoBehaviour
{
	private AnimalarioPlayer player;
	private WiiRemote remote;
	private bool turned;											// Girou um anel: verificar o cryptex quando o giro terminar

	void Start ()
	{
		player = (AnimalarioPlayer) GetComponent(typeof(AnimalarioPlayer));
	}

	void Update ()
	{
		if(Time.timeScale == 0)
			return;

		if(turned && !player.isCryptexRunning)
		{
			turned = false;
			player.CheckCryptex();
		}

		remote = WiiInput.GetControllerState(player.playerNumber);

		if(remote.GetButtonDown(WiiButton.Left))
			player.ChangeToLeft();
		if(remote.GetButtonDown(WiiButton.Right))
			player.ChangeToRight();
		if(remote.GetButtonDown(WiiButton.Up))
		{
			player.RotateUpNormal();
			turned = true;
		}
		if(remote.GetButtonDown(WiiButton.Down))
		{
			player.RotateDownNormal();
			turned = true;
		}
	}
}
