using UnityEngine;

// Called by TurnHandler once the next turn has been shown.
public delegate void turnHandlerDelegate();
