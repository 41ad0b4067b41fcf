using UnityEngine;

// Jogador da CPU: gira cada anel até coincidir com a figura, passa ao próximo e verifica o cryptex
public class AnimalarioCPUPlayer : MonoBehaviour
{
	public float minThinkTime = 0.3f;								// Tempo entre uma ação e a seguinte, sorteado
	public float maxThinkTime = 0.8f;
	private float thinkTime;
	private AnimalarioPlayer player;
	private int index;												// Anel escolhido (o mesmo do AnimalarioPlayer)
	private float elapsedTime;

	void Start ()
	{
		player = (AnimalarioPlayer) GetComponent(typeof(AnimalarioPlayer));
	}

	void Update ()
	{
		if(player.isCryptexRunning || !player.manager.isRunning)
			return;

		elapsedTime += Time.deltaTime;
		if(elapsedTime < thinkTime)
			return;
		elapsedTime = 0;
		thinkTime = Random.Range(minThinkTime, maxThinkTime);

		int ring = 0;
		while(ring < player.cryptex.Length && player.CheckCryptex(ring))
			ring++;

		if(ring == player.cryptex.Length)
		{
			player.CheckCryptex();
		}
		else if(ring < index)
		{
			player.ChangeToLeft();
			index--;
		}
		else if(ring > index)
		{
			player.ChangeToRight();
			index++;
		}
		else
		{
			player.RotateUpSlow();
		}
	}
}
