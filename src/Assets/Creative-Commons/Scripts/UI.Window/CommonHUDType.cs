using UnityEngine;

// The layouts of CommonHUD's four player panels, in the order of its position tables.
public enum CommonHUDType {
	FourCorners,
	Down,
	Up,
	TeamUp,
	TeamDown
}

// Where CommonHUD puts the clock: top, middle or bottom of the screen.
public enum CommonClockType {
	ClockUP,
	ClockMiddle,
	ClockDown
}
