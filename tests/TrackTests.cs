using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// The race levels as the host builds them: the track from the level's data or the user's, its loop, checkpoints, pickups and props.
public class TrackTests
{
	// The level as UI_Loading loads it, and its first frame.
	static GameDirector Load(string level)
	{
		Program.RegisterLevels();
		PlayerLoop.LoadNow(level);
		PlayerLoop.Frame();
		return GameDirector.use;
	}

	static Vector3[] Places() { return Object.FindObjectsOfType(typeof(Pickup)).Concat(Object.FindObjectsOfType(typeof(TrackProp))).Select(c => ((Component)c).transform.position).ToArray(); }

	[Fact]
	public void EachBuiltInTrackIsAClosedLoopWithThreeCheckpointsAndPropsOffTheRoad()
	{
		PlayerLoop.Reset();
		foreach (string level in new[] { "Monaco", "Italy", "Germany", "Valero Corner Store", "Circuit of The Americas" })
		{
			GameDirector g = Load(level);
			TrackPoint[] p = g.path.points;
			Assert.False(GameDirector.userTrack);
			// The last path point sits on the first control point, which closes the loop.
			Assert.Equal(g.bridge.track.controlPoints[0], p[p.Length - 1].point);	// the spline comes back to its start
			// The step from the last centre back to the first is no longer than the longest step
			// along the path, so the wrap has no jump.
			Assert.True(Vector3.Distance(p[p.Length - 1].center, p[0].center) <= Enumerable.Range(1, p.Length - 1).Max(i => Vector3.Distance(p[i - 1].center, p[i].center)));
			Assert.Equal(3, g.path.checkpoints.Length);
			Assert.NotEmpty(Object.FindObjectsOfType(typeof(Pickup)));
			// Besides the checkpoints' and the mountains', props along the turns and in the area, none on the road (5 from its middle).
			TrackProp[] placed = Object.FindObjectsOfType(typeof(TrackProp)).Cast<TrackProp>().Where(t => !t.name.StartsWith("Checkpoint") && t.transform.parent.name != "Static - Mountains").ToArray();
			Assert.True(placed.Length > 20);
			Assert.Contains(placed, t => t.name.StartsWith("Tyres"));
			foreach (TrackProp t in placed)
				Assert.True(Enumerable.Range(0, p.Length).Min(i => Vector3.Distance(t.transform.position, Mathfx.NearestPointStrict(p[i].center, g.path.GetPoint(i + 1).center, t.transform.position))) > 4.5f + t.radius);
		}
	}

	[Fact]
	public void TheSameTrackStartedAgainHasItsPickupsAndPropsInTheSamePlaces()
	{
		PlayerLoop.Reset();
		GameDirector g = Load("Germany");
		Vector3[] first = Places();
		int barriers = Object.FindObjectsOfType(typeof(TrackObject)).Length;
		// The barriers and props are built again; the barrier count must not grow.
		g.path.GenerateMeshes();	// built again: the old barriers and props go, and the placeholders
		g.props.deleteOnStart = new GameObject("Placeholder").transform;
		g.props.Generate();
		PlayerLoop.Frame();
		Assert.Equal(barriers, Object.FindObjectsOfType(typeof(TrackObject)).Length);
		// Placement is the same every time the same track is built.
		Assert.Equal(first, Places());
		Assert.Null(GameObject.Find("Placeholder"));
		Load("Germany");
		Assert.Equal(first, Places());
	}

	// A drawn loop in the preview form, 90 points a turn, going on a tenth past its start as a hand does (so it crosses itself).
	static string Drawn()
	{
		StringBuilder s = new StringBuilder();
		// 99 points at 90 a turn go 9 points, a tenth of a turn, past the start.
		for (int i = 0; i < 99; i++) { float t = i * System.MathF.PI * 2 / 90; s.Append((200 + 150 * System.MathF.Cos(t) + 40 * System.MathF.Cos(3 * t)).ToString("f6") + "\t" + (200 + 100 * System.MathF.Sin(t) + 30 * System.MathF.Sin(2 * t)).ToString("f6") + "\n"); }
		return s.ToString();
	}

	[Fact]
	public void AUserTrackIsBuiltFromTheGoodLinesOfItsDataUncrossedAndStretched()
	{
		PlayerLoop.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		string drawn = Drawn();
		// A three-field line follows every point, plus a header line. Only the two-field lines may
		// become control points.
		PlayerPrefs.SetString("InTrackData", "Track\n" + drawn.Replace("\n", "\n1\t2\t3\n") + "\n");
		GameDirector g = Load("User");
		Assert.True(GameDirector.userTrack);
		Vector3[] cp = g.bridge.track.controlPoints;
		Assert.Equal(((GeneratePlot)g.GetComponent(typeof(GeneratePlot))).ParseData(drawn), cp);	// the malformed lines were skipped
		int n = cp.Length;
		Assert.InRange(n, 4, 30);
		for (int i = 0; i < n; i++)
			for (int j = i + 2; j < n && (j + 1) % n != i; j++)
				Assert.Equal(Vector2.zero, Mathfx.LineInsersects(new Line2(new Vector2(cp[i].x, cp[i].z), new Vector2(cp[i + 1].x, cp[i + 1].z)), new Line2(new Vector2(cp[j].x, cp[j].z), new Vector2(cp[(j + 1) % n].x, cp[(j + 1) % n].z))));
		// The built loop is at least as long as the set track length, give or take 0.01.
		Assert.True(Enumerable.Range(1, n - 1).Sum(i => Vector3.Distance(cp[i - 1], cp[i])) >= g.bridge.inTrackLength - 0.01f);
		Assert.True(PlayerPrefs.GetFloat("OutTrackLength1") > PlayerPrefs.GetFloat("OutTrackLength3"));
		Assert.Equal(3, g.path.checkpoints.Length);
	}
}
