using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the loading image of the player with the most tournament points: first the medal pack,
/// then the plain pack once angryMusic has played.
/// </summary>
public class JalaLaCuerdaLoadingScreen : MonoBehaviour {
	
	/// <summary>
	/// Audios
	/// </summary>
	public AudioClip angryMusic;
	
	/// <summary>
	/// Packages that are showed according to the main character of the game
	/// </summary>
	public Texture2D ChavoPack;
	public Texture2D NonoPack;
	public Texture2D QuicoPack;
	public Texture2D PopisPack;
	
	/// <summary>
	/// The character with the highest medal records will be swap to medal packages and showed multiple times
	/// </summary>
	public Texture2D ChavoPack2;
	public Texture2D NonoPack2;
	public Texture2D QuicoPack2;
	public Texture2D PopisPack2;
	
	public Texture2D loadingsScreens;
		
	private selectedPlayer[] currentPlayers;
	private GameStateMaster stateMaster;
	private TournamentManager tournamentManager;
	private GameLoading gameLoadingScreen;
	private AudioManager audioManager;	
	
	public float splashTime = 1;
	
	private int[] playersScore = new int[4];
	private byte[,] playersMedals = new byte[4,3];

	private string playersInfo = "";

	void Start () {
		audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
		tournamentManager = FindObjectOfType(typeof(TournamentManager)) as TournamentManager;
		stateMaster = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
		gameLoadingScreen=GetComponent(typeof(GameLoading)) as GameLoading;
		currentPlayers=stateMaster.getSelectedPlayers();
		playersMedals =tournamentManager.RetrieveScores();
		audioManager.Play(angryMusic, transform);
		
		//Updating the number of points of each player
		MedalsConverterToBronze(playersMedals);
		// This must come after MedalsConverterToBronze, because it reads playersScore, which that
		// call fills.
		int humanPlayersWithMoreQuantityOfMedals = GetPlayerWithMoreMedals();
		
		//Changing loading images according to the character of the selected players
		int index = 0;
		while(index < currentPlayers.Length)
		{
			switch(currentPlayers[index].characterNumber)
			{
			case Characters.Chavo : 
				if(humanPlayersWithMoreQuantityOfMedals == index)
				{
					loadingsScreens = ChavoPack2;
				}
				playersInfo += " Player " + index + " Chavo";
				break;
			case Characters.Quico: 
				if(humanPlayersWithMoreQuantityOfMedals == index)
				{
					loadingsScreens = QuicoPack2;
				}
				playersInfo += " Player " + index + " Quico";
				break;
			case Characters.Nhonho:
				if(humanPlayersWithMoreQuantityOfMedals == index)
				{
					loadingsScreens = NonoPack2;
				}
				playersInfo += " Player " + index + " Nono";
				break;
			case Characters.Popis: 
				if(humanPlayersWithMoreQuantityOfMedals == index)
				{
					loadingsScreens = PopisPack2;
				}
				playersInfo += " Player " + index + " Popis";
				break;
				
			}
			
			index ++;
			
		}
		
		playersInfo += " Player Selected: " + humanPlayersWithMoreQuantityOfMedals;
		
		//Converting each player score from byte format to a 3 bytes array format and updating medals
		playersMedals =MedalsConverter(playersMedals);
		tournamentManager.UpdateScores(playersMedals);
		
		//Calling the loading screen
		gameLoadingScreen.loadingImageWide = loadingsScreens;
		StartCoroutine(ShowSecondScreenCoroutine());
				
	}
	
	IEnumerator ShowSecondScreenCoroutine() {
       	int bestPlayerIndex = GetPlayerWithMoreMedals();
		// The second image waits for the whole of angryMusic, so that clip must be assigned.
		yield return new WaitForSeconds(angryMusic.length);
		
		for (int i = 0; i < currentPlayers.Length; i++) 
		{
			switch (currentPlayers [i].characterNumber) 
			{
			case Characters.Chavo : 
				if (bestPlayerIndex == i) {
					loadingsScreens = ChavoPack;
				}
				playersInfo += " Player " + i + " Chavo";
				break;
			case Characters.Quico : 
				if (bestPlayerIndex == i) {
					loadingsScreens = QuicoPack;
				}
				playersInfo += " Player " + i + " Quico";
				break;
			case Characters.Nhonho :
				if (bestPlayerIndex == i) {
					loadingsScreens = NonoPack;
				}
				playersInfo += " Player " + i + " Nono";
				break;
			case Characters.Popis : 
				if (bestPlayerIndex == i) {
					loadingsScreens = PopisPack;
				}
				playersInfo += " Player " + i + " Popis";
				break;
						
			}
					
		}
				
        gameLoadingScreen.ShowSecondScreen(loadingsScreens);
    }
	
	/// <summary>
	/// Converting medals from 3 bytes format (multiplying) to a 1 byte format
	/// </summary>
	/// <param name="medals">
	/// A <see cref="System.Byte[,]"/>
	/// </param>
	void MedalsConverterToBronze(byte[,] medals)
	{	
		// The table is fixed at 4 players by 3 medal kinds, so medals must be at least 4x3.
		int lenghtTable = 4;
		int medalsKindsArrayLength = 3;
		int currentPlayerPoints = 0;
		
		for(int i =0; i< lenghtTable; i++)
			{
				currentPlayerPoints = 0;
				for(int j = 0; j < medalsKindsArrayLength; j++)
				{
					switch(j)
					{ 
					case 0: //Gold Medals
						// The weights are gold 4, silver 2 and bronze 1. For example, 1 gold, 2
						// silver and 3 bronze give 4 + 4 + 3 = 11 points.
						currentPlayerPoints += medals[i,j]*4; 
						break; 
					case 1: //Silver Medals
						currentPlayerPoints += medals[i,j]*2; 
						break; 
					case 2: //Bronze Medals
						currentPlayerPoints += medals[i,j]*1; 
						break; 	
					}
				}
				playersScore[i] = currentPlayerPoints;
				playersInfo += "Player"+i+" Medals " + currentPlayerPoints + "         ";
			}
		
	}
	
	/// <summary>
	/// Converting medals from 1 byte format to a 3 bytes format (dividing)
	/// </summary>
	/// <param name="medals">
	/// A <see cref="System.Byte[,]"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Byte[,]"/>
	/// </returns>
	byte[,] MedalsConverter(byte[,] medals)
	{
		int humanGoldMedals = 0;
		int humanSilverMedals = 0;
		int humanBronzeMedals = 0;
		
		//The conversion assumes medals are metallic medals ( 1 gold = 2 silver = 4 bronze, 1 silver = 2 bronze, 1 bronze = 1 bronze)
		for(int i=0; i< playersScore.Length; i++)
		{
			// Gold takes every 4 points, and the remainder gives silver then bronze. For example,
			// 11 becomes 2 gold, 1 silver and 1 bronze.
			humanGoldMedals = playersScore[i]/4;
			humanSilverMedals = (playersScore[i]%4)/2;
			humanBronzeMedals = (playersScore[i]%4)%2;
			
			// The byte casts keep only the low 8 bits, so a gold count above 255 wraps.
			medals[i,0] = (byte)humanGoldMedals;
			medals[i,1] = (byte)humanSilverMedals;
			medals[i,2] = (byte)humanBronzeMedals;
		}
		return medals;
	}
	
	/// <summary>
	/// Getting the player with the highest quantity of medals
	/// </summary>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	int GetPlayerWithMoreMedals()
	{
		//By default the loading screen for the character with the highest number of medals is the first player
		int playerIndex = 0;
		int playerMedals = 0;
		for(int i = 0; i < playersScore.Length; i++)
		{
			// The comparison is strict, so a tie keeps the lower index, and if every score is zero
			// the result is player 0.
			if(playersScore[i] > playerMedals)
			{
				playerIndex = i;
				playerMedals = playersScore[i];
			}
		}
		
		playersInfo += "Highest Player: " + playerIndex;
		return playerIndex;
	}
}
