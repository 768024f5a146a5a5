using System.Collections.Generic;
using UnityEngine;

// The current language and the game's strings. The table is Resources/Language.txt: a line a key, the key then its text in
// EN FR ES DE PT PL CS SK, tab-separated. The choice is the "Language" pref, so it lasts to the next start (English at first).
[System.Serializable]
public class Language
{
	static readonly LanguageCode[] columns = { LanguageCode.EN, LanguageCode.FR, LanguageCode.ES, LanguageCode.DE, LanguageCode.PT, LanguageCode.PL, LanguageCode.CS, LanguageCode.SK };
	static Dictionary<string, string[]> table;

	// The key's text in the current language; the key itself when the table has no row for it (or no column for the language).
	public static string Get(string key)
	{
		if (table == null)
		{
			table = new Dictionary<string, string[]>();
			foreach (string line in ((TextAsset)Resources.Load("Language", typeof(TextAsset))).text.Split('\n'))
			{
				string[] row = line.TrimEnd('\r').Split('\t');
				if (row.Length > columns.Length) table[row[0]] = row;
			}
		}
		string[] found;
		return key != null && table.TryGetValue(key, out found) ? found[System.Array.IndexOf(columns, GetLanguage()) + 1] : key;
	}

	public static LanguageCode GetLanguage()
	{
		LanguageCode c;
		return System.Enum.TryParse(PlayerPrefs.GetString("Language", "EN"), out c) ? c : LanguageCode.EN;
	}

	public static void SwitchLanguage(string code) { PlayerPrefs.SetString("Language", code); }
}
