/*
 * Drives the track editor through simulated pointer frames and button presses, then checks the
 * path in the static editor field, the panels, the log and the files written. Open sets that
 * field, and Nodes and the path checks read it, so every test calls Open first. Pixel and Mouse
 * turn a ground point into a pointer position and step exactly one frame with the button held or
 * released. Nodes rounds positions to hundredths so that they compare exactly with Ground's
 * arrays.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using Xunit;

// The track editor as its level joins TrackEditorManager: the default loop, drawing, editing, AR drawing, saving and exporting.
public class EditorTests
{
	/// <summary>
	/// Static and reassigned by each Open, so it always points at the manager found after the
	/// latest load.
	/// </summary>
	static TrackEditorManager editor;

	// The garage on fresh data and a fresh server folder, logged in; its TRACK EDITOR button loads the AR editor through UI_Loading.
	static TrackEditorManager Open(string language = "EN")
	{
		OnlineTests.UseServer();
		MainMenu menu = Menu.Open();
		PlayerPrefs.SetString("Language", language);
		// Before logging in, this press only reaches the log-in panel, as the next assert shows;
		// the second press after Menu.LogIn goes on to the editor.
		menu.TrackEditor();
		Assert.Equal("Panel_LogIn", menu.mainMenu.CurrentPanel.name);
		Menu.LogIn(menu);
		menu.TrackEditor();
		// Two seconds of frames let the level change finish before FindObjectOfType looks for the
		// manager.
		PlayerLoop.Seconds(2);
		return editor = (TrackEditorManager)Object.FindObjectOfType(typeof(TrackEditorManager));
	}

	// The screen's point over the ground's point (80 pixels a unit from the screen's centre), at that depth.
	static Vector3 Pixel(float x, float z, float depth = 0) { return new Vector3(512 + 80 * x, 384 + 80 * z, depth); }

	// The pointer over the ground's point, held or not, for a frame.
	static void Mouse(float x, float z, bool held)
	{
		// For example, the ground point (2, -1) becomes the pointer position (672, 304).
		Input.mousePosition = Pixel(x, z);
		Input.SetMouseButton(0, held);
		// One frame per call, so a press and a release need two calls; Tap makes them at the same
		// point.
		PlayerLoop.Frame();
	}

	static void Tap(float x, float z) { Mouse(x, z, true); Mouse(x, z, false); }

	// The path's nodes to a hundredth.
	static Vector3[] Nodes() { return editor.myPath.Select(n => new Vector3(Mathf.Round(n.position.x * 100), 0, Mathf.Round(n.position.z * 100)) / 100).ToArray(); }

	/// <summary>
	/// Values are read as x, z pairs, with y always 0; Ground(-2, 0, 2, 2) gives (-2, 0, 0) and (2,
	/// 0, 2). An odd count drops the last value because of the integer division.
	/// </summary>
	static Vector3[] Ground(params float[] xz) { return Enumerable.Range(0, xz.Length / 2).Select(i => new Vector3(xz[2 * i], 0, xz[2 * i + 1])).ToArray(); }

	/// <summary>
	/// Four corners plus the start repeated at the end, matching the editor's closed path, whose
	/// first and last entries are the same node object.
	/// </summary>
	static readonly Vector3[] defaultLoop = Ground(-2, 0, 2, 2, 2, -2, -0.5f, -2, -2, 0);

	[Fact]
	public void OpensOnTheDefaultLoopWithTheWalkerGoingRoundIt()
	{
		// French, so the location toggle's labels below come out in French.
		Open("FR");
		Assert.Equal("TrackEditor", Application.loadedLevelName);
		Assert.Equal("Panel_Main", editor.mainMenu.CurrentPanel.name);
		Assert.Equal("UI_MainMenu", MainMenu.TrackSelected);
		Assert.Equal(defaultLoop, Nodes());
		Assert.Same(editor.myPath[0], editor.myPath[4]);
		UIStateToggleBtn location = (UIStateToggleBtn)GameObject.Find("LocationRadioButton").GetComponent(typeof(UIStateToggleBtn));
		Assert.Equal(new[] { "ALLEMAGNE", "ITALIE", "MONACO", "VALERO CORNER STORE", "CIRCUIT DES AMÉRIQUES" }, location.stateLabels);
		Vector3 at = editor.myTrailWalker.transform.position;
		// The walker is back where it started after 100 frames, and one more frame moves it, so
		// the match is not because it stopped.
		PlayerLoop.Frames(100);	// three laps
		Assert.True(Vector3.Distance(at, editor.myTrailWalker.transform.position) < 0.01f);
		PlayerLoop.Frame();
		Assert.NotEqual(at, editor.myTrailWalker.transform.position);
	}

	[Fact]
	public void ADrawnPathIsSimplifiedCentredAndScaledAndItsNodesDrag()
	{
		Open();
		// Draw mode clears the path and turns node dragging off until the stroke ends.
		Menu.Press("SetUpDrawPath");
		Behaviour modifier = (Behaviour)Camera.main.GetComponent(typeof(ControlPointModifier));
		Assert.Empty(editor.myPath);
		Assert.False(modifier.enabled);
		// Ten held frames leave 11 path entries while the stroke is still being drawn.
		foreach (Vector3 p in Ground(-2, -1, -1, -1, 0, -1, 1, -1, 2, -1, 2, 0, 2, 1, 0, 1, -2, 1, -2, 0)) Mouse(p.x, p.z, true);
		Assert.Equal(11, editor.myPath.Count);
		Assert.True(editor.inDrawingMode());
		Mouse(-2, 0, false);
		Assert.False(editor.inDrawingMode());
		Assert.True(modifier.enabled);
		Vector3[] nodes = Nodes();
		// After release the stroke is simplified to 5 to 10 nodes, scaled so its largest
		// coordinate is 4, and centred: the nodes after the first sum to nearly zero. The first is
		// skipped because it repeats as the last.
		Assert.InRange(nodes.Length, 5, 10);
		Assert.Equal(4, nodes.Max(p => Mathf.Max(Mathf.Abs(p.x), Mathf.Abs(p.z))), 3);
		Assert.True(nodes.Skip(1).Aggregate(Vector3.zero, (a, b) => a + b).magnitude < 0.05f);

		// Node 1 is dragged by (0.5, 0, 1) with one press, one held move and one release.
		Vector3 node = nodes[1];
		Mouse(node.x, node.z, true);
		Mouse(node.x + 0.5f, node.z + 1, true);
		Mouse(node.x + 0.5f, node.z + 1, false);
		Assert.True(Vector3.Distance(node + new Vector3(0.5f, 0, 1), editor.myPath[1].position) < 0.01f);
	}

	[Fact]
	public void ATapInsertsOnTheNearestSegmentOrDeletesANodeButNotTheStart()
	{
		Open();
		Menu.Press("TogglePathInsert");
		// A tap at (0, 2.5) goes between (-2, 0) and (2, 2), the segment it is nearest, and the
		// mode turns off after the single tap.
		Tap(0, 2.5f);
		Assert.Equal(Ground(-2, 0, 0, 2.5f, 2, 2, 2, -2, -0.5f, -2, -2, 0), Nodes());
		Assert.False(editor.inInsertMode());

		Menu.Press("TogglePathDelete");
		// Tapping the start node in delete mode removes nothing, and the count stays 6.
		Tap(-2, 0);
		Assert.Equal(6, editor.myPath.Count);
		Assert.False(editor.inDeleteMode());
		Menu.Press("TogglePathDelete");
		Tap(2, -2);
		// The collider count is taken after one more frame; the four left match the four distinct
		// nodes (-2, 0), (0, 2.5), (2, 2) and (-0.5, -2).
		PlayerLoop.Frame();
		Assert.Equal(Ground(-2, 0, 0, 2.5f, 2, 2, -0.5f, -2, -2, 0), Nodes());
		Assert.Equal(4, Object.FindObjectsOfType(typeof(SphereCollider)).Length);
	}

	[Fact]
	public void ATrackedTargetDrawsALoopAndAnUntrackedOneGivesUp()
	{
		Open();
		// The console is captured so the achievement call can be counted in it.
		var log = new StringWriter();
		System.Console.SetOut(log);
		TrackableBehaviour target = (TrackableBehaviour)Object.FindObjectOfType(typeof(TrackableBehaviour));
		Camera ar = QCARManager.Instance.ARCamera;
		Menu.Press("Button_AR");
		Assert.True(editor.inARMode() && ar.enabled);
		target.seen = TrackableBehaviour.Status.TRACKED;
		// Each point is placed on the AR camera's ray at depth 7 and held for two frames. At the x
		// = 2 point the guide turns green and becomes the newest node before the closing entry.
		// The last point, within 0.1 of the first, closes the loop and leaves AR mode.
		foreach (Vector3 p in Ground(-2, -1, 1, -1, 2, 0, 1, 1, -2, 1, -1.95f, -1))	// back within 0.1 of the start
		{
			target.seenAt = ar.ScreenToWorldPoint(Pixel(p.x, p.z, 7));
			PlayerLoop.Frames(2);
			if (p.x == 2) Assert.Equal(Color.green, editor.myGuideCan.renderer.material.color);
			if (p.x == 2) Assert.Equal(p, Nodes()[editor.myPath.Count - 2]);
		}
		Assert.Equal("Panel_Main", editor.mainMenu.CurrentPanel.name);
		Assert.False(editor.inARMode() || ar.enabled);
		Assert.True(editor.myPath.Count > 4);
		// Exactly one line reports achievement 10005.
		Assert.Single(log.ToString().Split('\n'), l => l.Contains("reportAchievement(10005"));

		target.seen = TrackableBehaviour.Status.NOT_FOUND;
		Menu.Press("Button_AR");
		// With the target lost, 1950 frames are not yet enough to fail, but ten more are; the
		// failed attempt leaves the default loop in place.
		PlayerLoop.Frames(1950);
		Assert.Equal("Panel_AR", editor.mainMenu.CurrentPanel.name);
		Assert.Equal(Color.white, editor.myGuideCan.renderer.material.color);
		PlayerLoop.Frames(10);
		Assert.Equal("Panel_ARFail", editor.mainMenu.CurrentPanel.name);
		Assert.Equal(defaultLoop, Nodes());

		Menu.Press("Button_OK");
		Menu.Press("Button_AR");
		// Cancelling a fresh AR attempt also goes back to the main panel without changing the
		// path.
		Menu.Press("Button_Cancel");
		Assert.Equal("Panel_Main", editor.mainMenu.CurrentPanel.name);
		Assert.False(editor.inARMode() || ar.enabled);
		Assert.Equal(defaultLoop, Nodes());
	}

	[Fact]
	public void ASavedTrackIsUploadedPostedAndCounted()
	{
		Open();
		UITextField name = (UITextField)GameObject.Find("Field_Name").GetComponent(typeof(UITextField));
		// The saved name drops the slash and turns the space into an underscore, giving My_Track2.
		// The one location toggle below makes the track's scenery Italy in tracks.txt.
		name.Text = "My Track/2";
		((UIStateToggleBtn)GameObject.Find("LocationRadioButton").GetComponent(typeof(UIStateToggleBtn))).ToggleState();
		UIButton save = (UIButton)GameObject.Find("Button_Save").GetComponent(typeof(UIButton));
		save.Press();
		PlayerLoop.Frame();
		Assert.False(editor.GarageButton.controlIsEnabled);
		// The upload bar has to pass these three texts in this order, and the garage button stays
		// off until the last one.
		foreach (string step in new[] { "UPLOADING TRACK", "SAVING TRACK IMAGE", "SAVING COMPLETE!" }) OnlineTests.Until(() => editor.UploadBar.Text == step);
		Assert.Equal("My_Track2", name.Text);
		Assert.True(editor.GarageButton.controlIsEnabled);
		Assert.Equal(1, PlayerPrefs.GetInt("TracksMade"));
		string tracks = Path.Combine(OnlineTests.folder, "Tracks", "1001");
		string[] points = File.ReadAllLines(Path.Combine(tracks, "My_Track2.txt"));
		Assert.Equal("100.000000\t200.000000", points[0]);
		// LoadImage returns true only for data that starts with a PNG signature and an IHDR chunk.
		Assert.True(new Texture2D(1, 1).LoadImage(File.ReadAllBytes(Path.Combine(tracks, "My_Track2.png"))));

		// An empty name saves as NoName, with the same points as before.
		name.Text = "";
		Menu.Press("Button_Save");
		OnlineTests.Until(() => PlayerPrefs.GetInt("TracksMade") == 2);
		Assert.Equal(points, File.ReadAllLines(Path.Combine(tracks, "NoName.txt")));

		WebProxy proxy = (WebProxy)HttpClient.DefaultProxy;
		System.Uri server = proxy.Address;
		name.Text = "Lost";
		// After Lost.png is written, the proxy is pointed at port 1 on loopback, so the next
		// request fails. The bar shows the error and the garage button comes back, while
		// TracksMade stays at 2; the proxy is then restored.
		save.Press();	// the server gone once the image is up: the user is told and let out, and nothing is counted
		OnlineTests.Until(() => editor.UploadBar.Text == "UPLOADING TRACK");
		Assert.True(SpinWait.SpinUntil(() => File.Exists(Path.Combine(tracks, "Lost.png")), 3000));
		proxy.Address = new System.Uri("http://127.0.0.1:1");
		OnlineTests.Until(() => editor.UploadBar.Text == "CONNECTION ERROR");
		proxy.Address = server;
		Assert.True(editor.GarageButton.controlIsEnabled);
		Assert.Equal(2, PlayerPrefs.GetInt("TracksMade"));

		Menu.Press("SetUpDrawPath");
		Mouse(0, 0, true);
		// A save pressed while drawing adds nothing: tracks.txt still lists only the two completed
		// saves, with ids 6 and 7.
		Menu.Press("Button_Save");
		Assert.Equal(new[] { "6\t1001\tracer\tItaly\t0\t0\t0\tMy_Track2", "7\t1001\tracer\tItaly\t0\t0\t0\tNoName" },
			File.ReadAllLines(Path.Combine(OnlineTests.folder, "tracks.txt")));
	}

	[Fact]
	public void AnExportWritesThePreviewAndThePlayFormsToTheDocuments()
	{
		Open();
		string app = Directory.CreateTempSubdirectory().FullName;
		// With the data path set to <temp>/Game.app/Data, the export lands in <temp>/Documents,
		// beside Game.app.
		Application.dataPath = Path.Combine(app, "Game.app", "Data");
		Directory.CreateDirectory(Path.Combine(app, "Documents"));
		Menu.Press("ExportTrack");
		string[] preview = File.ReadAllLines(Directory.GetFiles(Path.Combine(app, "Documents"), "TrackPreview_*.txt").Single());
		string[] play = File.ReadAllLines(Directory.GetFiles(Path.Combine(app, "Documents"), "TrackPlay_*.txt").Single());
		Assert.InRange(preview.Length, 50, 51);
		Assert.Equal("100.000000\t200.000000", preview[0]);
		Assert.Equal("name\tMigTrackEditorExportTest", play[0]);
		Assert.Matches("^hash\t[0-9]+$", play[1]);
		Assert.Matches("^seed\t[0-9]+$", play[2]);
		// After the name, hash and seed lines come cp lines, giving x, 0 and z for the four
		// distinct default nodes; the closing repeat of the start is not written.
		Assert.Equal(new[] { "cp\t-2.000000\t0\t0.000000", "cp\t2.000000\t0\t2.000000", "cp\t2.000000\t0\t-2.000000", "cp\t-0.500000\t0\t-2.000000" }, play.Skip(3));
	}
}
