using UnityEngine;

// What a PorquizaCPUInput is doing.
public enum PorquizaIAState
{
	/// <summary>
	/// Idle is 0, the value of any unassigned state field.
	/// </summary>
	Idle,
	Chassing,
	Catching,
	Return,
	Hitting,
	Stealling,
	Spanking,
	Jumping
}
