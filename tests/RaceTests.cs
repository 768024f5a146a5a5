/*
 * Drives whole races through GameDirector the way a player would. Every test begins with Load,
 * which resets the loop, sets the menu's statics and the car's PlayerPrefs, loads the level and
 * runs its first frame. Go then waits out the intro and countdown and holds the throttle with the
 * mouse, and Run advances frames until a condition holds. The asserts read GameDirector, its
 * GameGUI texts and PlayerPrefs, and for the user track they also read files and the leaderboard
 * on the OnlineTests server. A level load builds a new GameDirector, so code that runs after a
 * reload reads GameDirector.use again.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// A race as a level runs it through GameDirector: countdown, laps, ranking, results, modes, pause, the car's rules, a user track's rating.
public class RaceTests
{
	// The level on fresh data as UI_Loading loads it, with the mode, track and laps set as the menu's methods set them, a car of
	// that top speed (kph) and 0-60 in a second, and tilt steering as the menu sets it; its first frame.
	static GameDirector Load(string level, string mode, int id = 3, int top = 900, string track = null)
	{
		PlayerLoop.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Application.platform = RuntimePlatform.IPhonePlayer;
		MainMenu.Mode = mode; MainMenu.Laps = 2; MainMenu.Track = level; MainMenu.DataBaseTrackID = id; MainMenu.CompetitionSelected = false;
		PlayerPrefs.SetFloat("Tilt", 0.5f);
		PlayerPrefs.SetInt("TopSpeed0", top);
		PlayerPrefs.SetFloat("Accel0", 1);
		PlayerPrefs.SetInt("Weight0", 1000);
		if (track != null) PlayerPrefs.SetString("InTrackData", track);
		// Levels are registered first so that LoadNow can find the named one.
		Program.RegisterLevels();
		PlayerLoop.LoadNow(level);
		// One frame lets the level's objects start, which sets GameDirector.use.
		PlayerLoop.Frame();
		return GameDirector.use;
	}

	// The course shows 2 s, then 3, 2, 1, GO; the player holds the gas (the screen's right half) and, with two fingers, spends the pickups' boost.
	static void Go(GameDirector g, float boost = 0)
	{
		// 5.3 s covers the 2 s course view and three one-second counts, with a little margin.
		PlayerLoop.Seconds(5.3f);
		Input.mousePosition = new Vector3(900, 300, 0);
		Input.SetMouseButton(0, true);
		g.playerCar.pickups.boost = boost;
		Input.touchCount = boost > 0 ? 2 : 0;
	}

	/// <summary>
	/// Finds the button by object name among all UIButtons; Single fails the test if no button or
	/// several match. A frame follows so the press is handled.
	/// </summary>
	static void Press(string name) { UnityEngine.Object.FindObjectsOfType(typeof(UIButton)).Cast<UIButton>().Single(b => b.name == name).Press(); PlayerLoop.Frame(); }

	/// <summary>
	/// After 3000 frames the loop gives up and the final assert fails, so a condition that never
	/// comes true cannot hang the test.
	/// </summary>
	static void Run(Func<bool> done) { for (int i = 0; i < 3000 && !done(); i++) PlayerLoop.Frame(); Assert.True(done()); }

	// The lap's message that ShowText put up: its lap time.
	static string Message(string lap) { return UnityEngine.Object.FindObjectsOfType(typeof(TextMessage)).Cast<TextMessage>().Single(m => m.Text1.Text == lap).Text2.Text; }

	[Fact]
	public void ASingleRaceCountsDownRunsTwoLapsRanksThePlayerAndShowsThePlaceTimeAndPoints()
	{
		GameDirector g = Load("Germany", "Single Race");
		GameGUI gui = g.gui;
		// Set after loading, so the race's points add to a known 100.
		PlayerPrefs.SetInt("Points", 100);
		Assert.Equal("MODE: SINGLE RACE", gui.textMode.Text);
		// The ghosts' recordings (made on a track 2000 long, malformed lines skipped) are laid on the road, timed for its length.
		Assert.Equal(2, new DataGhost("G\n0\t0\nbad\n1\t2\t3\n\n2\t1\n").points.Length);
		// The last point's time is 45 scaled by trackLength/2000: on a road 4000 long it would be
		// 90.
		Assert.Equal(45 * g.trackLength / 2000, g.ghosts[0].data.points.Last().raceTime, 3);
		TrackPoint[] t = g.path.points;
		foreach (DataGhost.Point p in g.ghosts.SelectMany(a => a.data.points))
			Assert.True(Enumerable.Range(0, t.Length).Min(i => Vector3.Distance(p.position, Mathfx.NearestPointStrict(t[i].center, g.path.GetPoint(i + 1).center, p.position))) < (t[0].left - t[0].center).magnitude);
		Assert.Equal(new[] { 0, g.ghosts[0].data.points.Last().raceTime }, new[] { g.ghosts[0].GetTimeForPosition(0), g.ghosts[0].GetTimeForPosition(3) });	// before and past its recording
		foreach (DataGhost.Point p in g.ghosts[2].data.points) p.raceTime /= 100;	// the third ghost is fast: it finishes first

		// 2.1 s is past the course view and into the first count.
		PlayerLoop.Seconds(2.1f);
		Assert.Equal("3", gui.textCountdown.Text);
		Assert.False(GameDirector.raceActive);
		Go(g, 20);
		Assert.Equal("GO!", gui.textCountdown.Text);
		Assert.True(GameDirector.raceActive);

		Run(() => g.currentLap == 2);
		string lap1 = Message("LAP 1");
		Assert.Equal("LAP 1: " + lap1, gui.textLaps[0].Text);
		// The sped-up third ghost leads, the player is second, and the player appears only once in
		// the ranking.
		Assert.Equal(new[] { "1.Ghost 3", "2.You" }, gui.textRanking.Take(2).Select(r => r.text));
		Assert.Single(gui.textRanking, r => r.text.EndsWith(".You"));
		Assert.All(gui.textRanking, r => Assert.True(r.renderer.enabled));
		// The BEST line is checked a frame after the lap message.
		PlayerLoop.Frame();
		Assert.Equal("BEST:  " + lap1, gui.textLaps[2].Text);
		Run(() => !GameDirector.raceActive);
		string lap2 = Message("LAP 2");
		PlayerLoop.Frame();
		Assert.Equal("LAP 2: " + lap2, gui.textLaps[1].Text);
		string best = new[] { lap1, lap2 }.Min();
		Assert.Equal("BEST:  " + best, gui.textLaps[2].Text);
		// BestLap:3 is keyed by the database track id that Load passes, 3 by default.
		Assert.Equal(best, Helpers.FormatTimePrecise(PlayerPrefs.GetFloat("BestLap:3")));

		Assert.Equal("2ND", gui.textPlace.Text);
		Assert.Equal(Helpers.FormatTimePrecise(g.raceTime), gui.textResultsTime.Text);
		// Points are 600 minus the race time, truncated: a 95.4 s race gives 504, which is shown
		// with a thousands separator and added to the stored 100.
		int points = (int)(600 - g.raceTime);
		Assert.Equal(string.Format("{0:0,0}", points), gui.textResultsPoints.Text);
		Assert.Equal(100 + points, PlayerPrefs.GetInt("Points"));
		Assert.False(GameDirector.controlsVisible);
		Assert.False(gui.Controls.active);
	}

	[Fact]
	public void ATimeTrialHasNoPlaceAndPassAndPlayPlacesTheSecondPlayerByBothTimes()
	{
		GameDirector g = Load("Italy", "Time Trial", 2);
		// A time trial loads no ghosts.
		Assert.Empty(g.ghosts);
		Go(g, 20);
		Run(() => !GameDirector.raceActive);
		// The extra 3.1 s lets the results screen appear.
		PlayerLoop.Seconds(3.1f);
		Assert.Equal("N/A", g.gui.textPlace.Text);
		Assert.False(g.gui.groupRank.active);
		Assert.True(g.gui.retryButton.gameObject.activeInHierarchy);
		Assert.False(g.gui.submitButton.gameObject.activeInHierarchy);	// not on Facebook
		Assert.False(g.gui.shareButton.gameObject.activeInHierarchy);

		g = Load("Italy", "Pass and Play", 2);
		Go(g, 20);
		Run(() => !GameDirector.raceActive);
		PlayerLoop.Seconds(3.1f);
		Assert.Equal("TBD", g.gui.textPlace.Text);
		Assert.Equal("NEXT PLAYER", g.gui.retryButton.Text);
		g.gui.retryButton.Press();
		PlayerLoop.Frames(2);
		// The two frames let the level reload for player 2, which creates a new GameDirector, so
		// it is fetched again.
		g = GameDirector.use;
		Assert.Equal("PLAYER 2", g.gui.textPassAndPlayPlayer.Text);
		Go(g, 10);	// slower than the first
		Run(() => !GameDirector.raceActive);
		PlayerLoop.Frame();
		// Player 2 is placed against player 1's time and, being slower, comes 2ND.
		Assert.Equal("2ND", g.gui.textPlace.Text);
		Assert.Equal("RETRY", g.gui.retryButton.Text);
	}

	[Fact]
	public void APauseStopsTimeResumeCountsThreeRealSecondsAndQuitGoesToTheGarage()
	{
		GameDirector g = Load("Germany", "Time Trial");
		Go(g);
		PlayerLoop.Seconds(0.5f);
		Press("PauseButton");
		Assert.True(g.gui.groupPause.active);
		// Both values are saved so the asserts can show that a paused second moves neither.
		float time = g.raceTime, at = g.playerCar.distance;
		PlayerLoop.Seconds(1);
		Assert.Equal(time, g.raceTime);
		Assert.Equal(at, g.playerCar.distance);
		Press("Resume");
		Assert.Equal("3", g.gui.textCountdownResume.Text);
		PlayerLoop.Seconds(1.1f);
		Assert.Equal("2", g.gui.textCountdownResume.Text);
		// After 1.1 s the resume count shows 2 and the game is still paused, so race time has not
		// moved.
		Assert.Equal(time, g.raceTime);
		Assert.True(g.isPaused);
		// Two more seconds finish the three-second count, and race time runs again.
		PlayerLoop.Seconds(2);
		Assert.False(g.isPaused);
		Assert.True(g.raceTime > time);
		Assert.True(g.gui.pauseButton.active);
		Press("PauseButton");
		Press("Quit");
		Assert.Equal("UI_Loading", Application.loadedLevelName);
		Assert.Equal("UI_MainMenu", MainMenu.TrackSelected);
		// Quitting from pause leaves Time.timeScale at 1.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ABoostPassesTheTopSpeedTheDirtSlowsAScrapeHoldsAndAHardHitCrashes()
	{
		GameDirector g = Load("Germany", "Time Trial", top: 100);
		Car car = g.playerCar;
		Go(g);
		PlayerLoop.Seconds(1.5f);
		// With 0 to 60 in a second, speed reaches the 100 cap within 1.5 s.
		Assert.Equal("100", ((Dashboard)UnityEngine.Object.FindObjectOfType(typeof(Dashboard))).speedometer.Text);
		car.distance = g.trackLength / 3 - 6;	// just short of the first boost marker
		Run(() => car.speed > car.topSpeed);
		PlayerLoop.Frame();
		// Past the marker the speedometer shows over 150, well above the 100 cap.
		Assert.True(int.Parse(((Dashboard)UnityEngine.Object.FindObjectOfType(typeof(Dashboard))).speedometer.Text) > 150);
		PlayerLoop.Seconds(3);
		Input.acceleration = new Vector3(0, 1, 0);	// tilted right: onto the dirt, then against the barrier
		TrackPoint p = null;
		// Steers right until the car's side offset reaches the road's far-right edge at its
		// current point.
		Run(() => Mathf.Abs(car.side) >= ((p = g.PointAt(car.distance)).farRight - p.center).magnitude);
		PlayerLoop.Seconds(0.5f);
		// After half a second at the edge, speed is at or below the dirt's share of top speed, and
		// the pause button still shows, so a scrape is not a crash.
		Assert.True(car.speed <= car.topSpeed * car.dirtSpeed);
		Assert.True(g.gui.pauseButton.active);

		g = Load("Germany", "Time Trial");
		car = g.playerCar;
		Go(g);
		Run(() => car.speed > 60);	// more than the slower car's top speed
		Input.acceleration = new Vector3(0, 1, 0);
		Run(() => !g.gui.pauseButton.active);	// crashed: GameGUI's CrashSequence
		// The crash leaves the car almost stopped.
		Assert.True(car.speed < 1);
	}

	[Fact]
	public void AUserTrackIsRatedAndSubmittedAndSharedOnce()
	{
		// Builds 40 points on an ellipse around (200, 200), 150 across and 100 up and down; 40 ×
		// 0.157 ≈ 6.28 rad is about one full turn, and the first line is "350\t200".
		string track = string.Concat(Enumerable.Range(0, 40).Select(i => (int)(200 + 150 * Math.Cos(i * 0.157)) + "\t" + (int)(200 + 100 * Math.Sin(i * 0.157)) + "\n"));
		GameDirector g = Load("User", "Time Trial", 6, track: track);
		OnlineTests.UseServer();
		MainMenu.DataBaseMode = 1;
		foreach (string[] f in new[] { new[] { "id", "1001" }, new[] { "username", "racer" }, new[] { "email", "alex@example.com" }, new[] { "first_name", "Alex" } })
			PlayerPrefs.SetString("fb_" + f[0], f[1]);
		// The online mode and the login stored under the fb_ keys make the rating, submit and
		// share controls appear after the race.
		PlayerPrefs.SetInt("Facebook", 1);
		Go(g, 20);
		Run(() => !GameDirector.raceActive);
		PlayerLoop.Seconds(3.1f);
		GameGUI gui = g.gui;
		Assert.True(gui.sliderRate.gameObject.active && gui.submitButton.gameObject.active && gui.shareButton.gameObject.active);
		gui.sliderRate.Slide(0.8f);
		gui.submitButton.Press();
		string ratings = Path.Combine(OnlineTests.folder, "ratings.txt");
		OnlineTests.Until(() => File.Exists(ratings));
		Assert.Equal("DONE", gui.submitButton.Text);
		// A slide of 0.8 is recorded for track 6 as a rating of 4.
		Assert.Equal("6\t4\n", File.ReadAllText(ratings));
		WWW board = new WWW(MainMenu.DatabaseURL + "BrireRoF1_GetLB.php?trackid=6");
		OnlineTests.Until(() => board.isDone);
		// The leaderboard's first line carries the stored username and the exact race time.
		Assert.StartsWith("racer\t" + g.raceTime + "\t", board.text);

		StringWriter log = new StringWriter();
		TextWriter was = Console.Out;
		Console.SetOut(log);
		// The button is pressed twice, but the count below shows only one post is made.
		try { gui.shareButton.Press(); gui.shareButton.Press(); PlayerLoop.Frame(); } finally { Console.SetOut(was); }
		Assert.Single(Regex.Matches(log.ToString(), "postMessageWithLinkAndLinkToImage\\(Alex JUST RACED"));
		Assert.Equal("DONE", gui.shareButton.Text);
	}
}
