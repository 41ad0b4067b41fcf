using UnityEngine;

// Values of OptionsData.language that CommonHUD tells apart.
public static class LanguageOptions {
	public const byte English = 1;
	public const byte English_French = 2;
}
