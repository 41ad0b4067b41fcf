using UnityEngine;

// States of the board dice (TournamentDice) and the starting dice (TournamentStartDice)
public enum DiceState
{
    Idle,
    Entering,
    Rolling,
    Stopping,
    Waiting,
    Exiting
}
