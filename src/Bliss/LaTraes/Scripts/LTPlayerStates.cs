using UnityEngine;

// What a LaTraesPlayer is doing: human input, AI chasing or fleeing, pushed, or done.
public enum LTPlayerStates
{
    Idle,
    SelectInput,
    Moving,
    Waiting,
    AIFollow1,
    AIChace,
    AIFlee,
    AIFlee2,
    PushFront,
    Finish
}

// Who drives a LaTraesPlayer.
public enum LTControllerType
{
    AI,
    Human
}

// A dove: pecking on the ground until a player comes near, then flying away.
public enum LTPalomaStates
{
    Waiting,
    enlaPendexing,
    FlyAway
}
