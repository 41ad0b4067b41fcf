using UnityEngine;

// InitialPlayer: the victim sits and the others shoot; FinishPlayer: the victim fell; ChangePlayer: the next victim takes the chair.
public enum RalnevexPlayerState
{
    /// <summary>
    /// Values follow declaration: InitialPlayer 0, ChangePlayer 1, FinishPlayer 2.
    /// </summary>
    InitialPlayer,
    ChangePlayer,
    FinishPlayer
}
