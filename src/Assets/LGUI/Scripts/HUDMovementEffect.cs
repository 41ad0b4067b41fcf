/*
 * Two ways a HUD element can move: staying still or jumping.
 */
using UnityEngine;

public enum HUDMovementEffect {
	Static,
	jump
}
