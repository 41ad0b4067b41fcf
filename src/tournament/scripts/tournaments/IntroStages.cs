using System;
using UnityEngine;

// Stages of the board HUD: instructions, camera, input alert, finish
public enum IntroStages
{
	/// <summary>
	/// TournamentHUD has no case for idleHUD or waitingStage, so nothing runs or draws.
	/// </summary>
	idleHUD,
	enterInstructions,
	waitingStage,
	cameraMoves,
	inputAlert,
	finishHUD
}
