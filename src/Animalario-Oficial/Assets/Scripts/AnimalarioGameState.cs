using UnityEngine;

// Estados do AnimalarioManager, avançados com state++
public enum AnimalarioGameState
{
	CameraIntro,
	CameraIntroProcess,
	Preload,
	Initialization,
	Running,
	Finish,
	Stop,
	End
}
