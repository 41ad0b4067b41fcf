using UnityEngine;

// BarrilanchaGameState goes through them in order (gameState++).
public enum BarrilanchaState
{
    Intro,
    GamePlay,
    Finish,
    Stop,
    End
}
