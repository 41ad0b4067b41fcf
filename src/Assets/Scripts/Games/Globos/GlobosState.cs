/*
 * Phases of a Globos game; Intro, being 0, is the default value.
 */
using UnityEngine;

public enum GlobosState
{
	Intro,
	Playing,
	Finish
}
