using UnityEngine;

// What a MoveController is doing.
public enum MovementType {
	Idle,
	Running,
	Stop,
	Other
}

// What a MoveController heads for.
public enum TargetMode {
	TargetNone,
	TargetPoint,
	TargetDirection
}
