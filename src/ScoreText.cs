using UnityEngine;

/// <summary>
/// Plain serializable data without behaviour; all four fields are strings.
/// </summary>
[System.Serializable]
public class ScoreText
{
	public string	type;
	public string	variant;
	public string	description;
	//Additional line of data (which could be the hotkey!)
	public string	extra;
}
