using UnityEngine;

// The states of a Panes game, in the order PanesGameState steps through them.
public enum PanesState
{
    Preload,
    Intro,
    GamePlay,
    Finish,
    End,
    Stop
}
