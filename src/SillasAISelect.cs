using UnityEngine;

// What a SillasPlayer is doing.
public enum SillasAISelect {
	Idle,
	SelectingInput,
	Moving,
	starting,
	AIsearching,
	AIreaching,
	Waiting,
	Sitting
}

// Who drives a SillasPlayer: SillasGameState names them Wii (CPU) and Computer (human),
// SillasPlayer names them AI and Human.
public enum SillasControllerType {
	AI,
	Human,
	Wii = AI,
	Computer = Human
}
