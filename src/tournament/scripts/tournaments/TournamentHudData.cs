using System;
using System.Collections;

using UnityEngine;

// The other half of TournamentHUD: the medal counts of the board and its finish
public partial class TournamentHUD : MonoBehaviour
{
	// Shows the HUD with the medals each player has in the cup
	public  void StartData()
	{
		// Reloads medals from the tournament, replacing any sums made by UpdateScores.
		Byte[,] scores = tournamentManager.GetCurrentTournament().GetPlayerScores();
		
		for(int p = 0; p < 4; p++)
		{
			for(int k = 0; k < 3; k++)
				medalValues[p][k] = scores[p, k];
			
			medals[p].enabled = true;
			
			for(int i = 0; i < 3; i++)
			{
				medalCount[p*3 + i].enabled = true;
				// Text i shows slot 2-i, the same order that UpdateScores uses.
				medalCount[p*3 + i].text = "" + medalValues[p][2 - i];
			}
		}
		
		EnableHUD(true);
	}
	
	// The end of the cup: the "cup over" message while the camera flies over the board
	public  void StartFinish()
	{
		startIntro    = true;
		introState    = IntroStages.finishHUD;
		introStateGUI = IntroStages.finishHUD;
	}
}
