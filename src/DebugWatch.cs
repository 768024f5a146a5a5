// The debug watch: the sections of labelled values that debug builds write each frame (ScoreKeeper, ScoreCombo, DataScores,
// QualityManager), kept for a debug window to show: by header, its text the header then a "label: value" line each.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DebugWatch
{
	public static Dictionary<string, string> sections = new Dictionary<string, string>();
	static string header, text;
	static int frame = -1;

	// a new frame starts with no sections; a section written again replaces the earlier one
	public static void Begin(string header)
	{
		if (frame != Time.frameCount)	{	sections.Clear();	frame = Time.frameCount;	}
		DebugWatch.header = header;	text = header + "\n";
	}

	public static void Add(string label, object value) { text += label + ": " + Helpers.GenericToString(value) + "\n"; }

	public static void End() { sections[header] = text; }
}
