/*
 * A CPU RalnevexPlayer shoots only in PlayingStateID, which RalnevexGameHud sets after Ready/Go.
 */
using UnityEngine;

public enum GameStateID
{
    InvalidStateID,
    LoadingStateID,
    PlayingStateID,
    PausedStateID,
    GameOverStateID,
    VictoryStateID,
    DefeatStateID,
    DrawStateID
}
