using UnityEngine;
using System.Collections.Generic;

// A recorded race a ghost car replays: its text is the ghost's name, then a point a line, `raceTime<TAB>racePosition` (the
// race position in laps done plus the lap's fraction, as RaceTracker's). The GameDirector puts the points on its track.
[System.Serializable]
public class DataGhost
{
	[System.Serializable]
	public class Point
	{
		public Vector3 position;
		public float raceTime, racePosition;
	}

	public string name;
	public Point[] points = new Point[0];

	public DataGhost(string text)
	{
		string[] lines = text.Split('\n');
		name = lines[0].Trim();
		List<Point> list = new List<Point>();
		for (int i = 1; i < lines.Length; i++)
		{
			string[] f = lines[i].Trim().Split('\t');
			if (f.Length == 2) list.Add(new Point { raceTime = Helpers.ParseFloat(f[0]), racePosition = Helpers.ParseFloat(f[1]) });
		}
		points = list.ToArray();
	}
}
