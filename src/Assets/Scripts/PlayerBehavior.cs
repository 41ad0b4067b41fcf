/*
 * Two behaviors, None and Nomad; None, being 0, is the default.
 */
using UnityEngine;

public enum PlayerBehavior {
	None,
	Nomad
}
