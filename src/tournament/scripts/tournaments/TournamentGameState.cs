/*
 * Thirteen board states, from Starting and SetUp through the Waiting ones to Finish, with Idle
 * last.
 */
using UnityEngine;

// States of the board (TournamentGameManager.Update)
public enum TournamentGameState {
    Starting,
    SetUp,
    NextPlayer,
    Moving,
    WaitingPlayer,
    WaitingRoulette,
    WaitingCamera,
    WaitAndRun,
    WaitingSquare,
    WaitingStartingDice,
    WaitingStartingIntro,
    Finish,
    Idle
}
