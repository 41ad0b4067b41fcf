using UnityEngine;

// How a barrel is moved: steered from the remote by a human, or along the river path for a CPU player.
public enum BarrilanchaEnumMove
{
    humanType,
    pathType
}
