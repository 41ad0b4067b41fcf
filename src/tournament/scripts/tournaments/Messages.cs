using UnityEngine;

// Messages of the board, each a texture of TournamentHUD.commonHUD
public enum Messages {
    /// <summary>
    /// Values don't match commonHUD indices; PlayMessage maps each to its texture.
    /// </summary>
    CupOver,
    EndOfRound,
    FindThePairs,
    LapCompleted,
    Play,
    PressA,
    StepDown,
    StepUp,
    ToyCompleted,
    ToyPiece,
    YouLostAMedal,
    YouWonAMedal
}
