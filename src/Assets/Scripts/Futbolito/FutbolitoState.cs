using UnityEngine;

// The steps of FutbolitoGameState, in the order it counts them with ++ (FutbolitoCameraManager moves Waiting to Intro).
public enum FutbolitoState
{
    Preload,
    Waiting,
    Intro,
    GamePlay,
    Finish,
    End
}
