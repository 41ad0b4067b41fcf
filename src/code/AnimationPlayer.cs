using UnityEngine;

public enum AnimationPlayer
{
	/// <summary>
	/// Idle is 0, so an Animations entry left unset maps to Idle.
	/// </summary>
	Idle,
	Warning,
	Fall
}

// One clip of a player character and what it plays for
[System.Serializable]
public class Animations
{
	public AnimationPlayer enumAnimation;
	public string nameAnimation;
}
