using UnityEngine;

// The steps of LaTraesGameState, in order.
public enum LTGameState
{
    /// <summary>
    /// Each value's number follows its place here, Loading 0 to End 8.
    /// </summary>
    Loading,
    Ready,
    StartPlaying,
    Playing,
    DangerTime,
    Ending,
    WaitTiFinish,
    Finish,
    End
}
