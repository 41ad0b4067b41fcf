/*
 * Two name sets share the bytes 0 to 2, so 1 means both English and SPANISH_NOGENERICVOICEOVER.
 */
using UnityEngine;

// Values of OptionsData.language.
public static class Language {
	public const byte SPANISH = 0;
	public const byte SPANISH_NOGENERICVOICEOVER = 1;
	public const byte PORTUGUESE = 2;
	public const byte Spanish = 0;
	public const byte English = 1;
	public const byte Portuguese = 2;
}
