using UnityEngine;

// The current language and the game's strings. Declared for the build: until the main menu issue adds the string table, Get gives back its key.
[System.Serializable]
public class Language
{
	static LanguageCode current = LanguageCode.EN;

	public static string Get(string key) { return key; }

	public static LanguageCode GetLanguage() { return current; }

	public static void SwitchLanguage(string code)
	{
		LanguageCode c;
		if (System.Enum.TryParse(code, true, out c)) current = c;
	}
}
