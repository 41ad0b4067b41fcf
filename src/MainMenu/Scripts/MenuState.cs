/*
 * Steps and screens of the main menu; Intro, being 0, is the default.
 */
using UnityEngine;

public enum MenuState
{
	Intro,
	Start,
	WaitForInput,
	Waiting,
	ModeSelection,
	CupSelection,
	Options,
	Moving,
	CharacterSelection,
	End
}
