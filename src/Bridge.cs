using UnityEngine;
using System.Collections.Generic;

// The race level's track: in the User level the user's track from the In* prefs (its seed from its data), else the
// level's own from Resources/Tracks/<level>, in the play form that TrackEditorManager.ExportTrack writes.
[System.Serializable]
public class Bridge : MonoBehaviour
{
	public DataTrack track = new DataTrack();
	public float inTrackLength;	// the shortest length a user's track is stretched to

	public virtual void Initialize()
	{
		if (GameDirector.userTrack)
		{
			string data = PlayerPrefs.GetString("InTrackData");
			track.controlPoints = ((GeneratePlot)FindObjectOfType(typeof(GeneratePlot))).ParseData(data);
			track.seed = System.Convert.ToInt32(Helpers.Md5Sum(data).Substring(0, 7), 16);
			return;
		}
		List<Vector3> points = new List<Vector3>();
		foreach (string line in ((TextAsset)Resources.Load("Tracks/" + Application.loadedLevelName, typeof(TextAsset))).text.Split('\n'))
		{
			string[] f = line.Trim().Split('\t');
			if (f[0] == "seed") track.seed = Helpers.ParseInt(f[1]);
			if (f[0] == "cp") points.Add(new Vector3(Helpers.ParseFloat(f[1]), Helpers.ParseFloat(f[2]), Helpers.ParseFloat(f[3])));
		}
		track.controlPoints = points.ToArray();
	}
}
