using UnityEngine;

// Ready, Start and Finish index HudManager's GUIElements and Sounds.
public enum HUDState
{
	Ready,
	Start,
	Finish,
	Idle,
	Pause,
	End
}
