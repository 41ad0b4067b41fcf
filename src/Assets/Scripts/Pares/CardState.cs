using UnityEngine;

// Side a ParesCard shows, or Turning between two sides.
public enum CardState {
	Turned,
	Turning,
	FaceDown
}
