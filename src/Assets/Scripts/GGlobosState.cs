using UnityEngine;

// The flow of a Guerra de Globos game, in order.
public enum GGlobosState {
	CameraIntro,
	CameraIntroEnd,
	Preload,
	Intro,
	GamePlay,
	Finish,
	Stop,
	End
}
