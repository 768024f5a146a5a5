using UnityEngine;

// A recorded race a ghost car replays. Declared for the build; the race issue completes the parsing of the recording.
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

	public DataGhost(string text) { }
}
