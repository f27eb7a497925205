/*
 * Maps the device's system language to a two-letter ISO 639-1 code for eleven listed languages and
 * falls back to "en".
 */
using UnityEngine;

public class LanguageHelper {

	/// <summary>
	/// The ISO 639-1 code of the device's language; English for one not listed.
	/// </summary>
	public static string Get2LetterISOCodeFromSystemLanguage()
	{
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Russian: return "ru";
		case SystemLanguage.Ukrainian: return "uk";
		case SystemLanguage.Belarusian: return "be";
		case SystemLanguage.German: return "de";
		case SystemLanguage.French: return "fr";
		case SystemLanguage.Spanish: return "es";
		case SystemLanguage.Italian: return "it";
		case SystemLanguage.Portuguese: return "pt";
		case SystemLanguage.Chinese: return "zh";
		case SystemLanguage.Japanese: return "ja";
		case SystemLanguage.Korean: return "ko";
		// Both English and every language not listed above end up here.
		default: return "en";
		}
	}
}
