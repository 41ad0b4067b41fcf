using UnityEngine;

// What a square of the board does when a pawn stops on it (TournamentGameManager.SquaresValues)
public enum SquareTypes {
    /// <summary>
    /// Neuter is 0, the value of an unassigned square type.
    /// </summary>
    Neuter,
    Minigame,
    Toy,
    Medal,
    Steal,
    Memory,
    Slot
}
