/*
 * Numbered 0 to 2, the same order as GameOptions.available_languages.
 */
using UnityEngine;

public enum LanguageType {
	SPANISH,
	ENGLISH,
	PORTUGUESE
}
