/*
 * The four steps of a ranking: Intro, Conversion, ReturnToOrigin, End.
 */
using UnityEngine;

public enum RankingState {
	Intro,
	Conversion,
	ReturnToOrigin,
	End
}
