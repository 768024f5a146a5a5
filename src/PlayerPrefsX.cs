using UnityEngine;

// Arrays kept in PlayerPrefs: a string array is one string pref, its items joined by newlines.
[System.Serializable]
public class PlayerPrefsX
{
	public static string[] GetStringArray(string key)
	{
		string s = PlayerPrefs.GetString(key, string.Empty);
		return s.Length == 0 ? new string[0] : s.Split('\n');
	}

	public static void SetStringArray(string key, string[] value)
	{
		PlayerPrefs.SetString(key, string.Join("\n", value));
	}
}
