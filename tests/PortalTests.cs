/*
 * Exercises the portal layer through the same local server, using OnlineTests' UseServer, folder
 * and Until. Start seeds the server's tab-separated tables before opening the menu and running
 * Global's log-in flow. Tests script the GUI by setting typed fields and the pressed button, then
 * read back the drawn lines. The tests cover Global kept across scene loads and its real-time
 * wait, portal forms with encryption and file uploads, cookies on web and standalone platforms,
 * achievements, and the game summary's rankings and buttons.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

// The portal layer against the server stand-in: Global's flows, the portal's forms and cookies, achievements, the game summary.
public class PortalTests
{
	// The menu on fresh data and a fresh server folder (with the tables given: name, then rows), then Global's log-in flow.
	static Global Start(params string[] tables)
	{
		OnlineTests.UseServer();
		// Tables come in pairs of file name and content, so an odd count throws before anything is
		// written.
		for (int i = 0; i < tables.Length; i += 2) File.WriteAllText(Path.Combine(OnlineTests.folder, tables[i]), tables[i + 1]);
		Menu.Open();
		Global.use.FlowLogin(false);
		PlayerLoop.Frame();
		return Global.use;
	}

	// Logs in on the log-in screen as a player does; the title comes.
	static void LogIn(string name)
	{
		// Fields are keyed by their label and the button by its caption; the scripted GUI takes
		// them on the next frames.
		GUI.typed["Name"] = name;
		GUI.typed["Password"] = "pw";
		GUI.pressed = "Log In";
		OnlineTests.Until(() => Application.loadedLevelName == "UI_MainMenu");
		PlayerLoop.Frame();
	}

	/// <summary>
	/// Drawn lines are joined with newlines, so assertions can match text that spans several lines.
	/// </summary>
	static string Screen() { return string.Join("\n", GUI.Drawn()); }

	// The portal's cookie data as a page's query or a config file carries it: key and value (30) a row (29), base64, escaped.
	static string Query(string rows) { return WWW.EscapeURL(Convert.ToBase64String(Encoding.UTF8.GetBytes(rows))); }

	/// <summary>
	/// Reads a server table from the current test's folder, where the server writes it.
	/// </summary>
	static string Table(string name) { return File.ReadAllText(Path.Combine(OnlineTests.folder, name)); }

	[Fact]
	public void GlobalIsKeptThroughItsFlowsWaitsInRealTimeAndRefusesSandboxWithoutAccess()
	{
		Global g = Start();
		Evvivan portal = Evvivan.use;
		// Without access the sandbox button only shows a message, and the level stays on Login.
		GUI.pressed = "Sandbox Mode";
		PlayerLoop.Frames(2);
		Assert.Contains("Sandbox Mode is for Evvivan subscribers", Screen());
		Assert.Equal("Login", Application.loadedLevelName);
		// An empty loader lets FlowGame reach Germany with no real scene behind it.
		Application.RegisterLevel("Germany", () => { });
		g.StartCoroutine(g.FlowGame());
		PlayerLoop.Frame();
		Assert.Equal("Germany", Application.loadedLevelName);
		bool waited = false;
		IEnumerator Wait() { yield return g.StartCoroutine(g.WaitForRealSeconds(1)); waited = true; }
		// With game time stopped, the wait still finishes on real time: it is not done after 0.9 s
		// and is done once 1.1 s have passed.
		Time.timeScale = 0;
		g.StartCoroutine(Wait());
		PlayerLoop.Seconds(0.9f);
		Assert.False(waited);
		PlayerLoop.Seconds(0.2f);
		Assert.True(waited);
		Input.SetKey(KeyCode.Escape, true);
		PlayerLoop.Frames(2);
		Assert.Equal("UI_MainMenu", Application.loadedLevelName);
		// After the level changes and a return to the menu, there is still one Global, and the
		// same Global and portal instances remain.
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(Global)));
		Assert.True(Global.use == g && Evvivan.use == portal);
		Assert.Equal(1.024f, g.guiMatrix[0, 0]);
	}

	[Fact]
	public void FormsReachThePortalFlippedWithTheirCheckAndFilesAndCookiesKeepValuesOnTheServerOrInPlayerPrefs()
	{
		Start("players.txt", "h1\tann\tpw\t\t0\t0\t\t\n");
		// encrypt is static, so it is set back to false once the form checks end.
		Evvivan.encrypt = true;
		EvvivanForm form = Evvivan.GetForm();
		form.AddField("name", "ann");
		form.AddField("password", "pw");
		// The binary part lands on the server under its file name in the uploads folder.
		form.AddBinaryData("ghost", new byte[] { 1, 2, 3 }, "lap7.dat", "application/octet-stream");
		WWW www = form.Submit("player_login");
		OnlineTests.Until(() => www.isDone);
		Assert.True(form.OK());
		Assert.Equal("ann", form.GetLine(2));
		Assert.Equal(1, form.GetLineAsInt(6));
		Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(OnlineTests.folder, "uploads", "lap7.dat")));
		// Adding password again with a wrong value makes the same form's next submit fail with the
		// server's message.
		form.AddField("password", "no");
		www = form.Submit("player_login");
		OnlineTests.Until(() => www.isDone);
		Assert.True(form.NotOK());
		Assert.Equal("Wrong password.", form.Error());
		Evvivan.encrypt = false;

		EvvivanCookies.data.Clear();
		Application.platform = RuntimePlatform.OSXWebPlayer;
		// On the web player, the cookies come from the page's query: two keys, volume and name.
		Application.absoluteURL = "http://portal.example/play?" + Query("volume\u001e0.5\u001dname\u001eann");
		new GameObject("Web").AddComponent<EvvivanCookies>();
		Assert.Equal("ann", EvvivanCookies.GetString("name"));
		Evvivan.use.isWebPlayer = true;
		// As a web player, Set writes the value to the server's options table as a tab-separated
		// row as well as keeping it locally.
		EvvivanCookies.Set("volume", 0.8f);
		OnlineTests.Until(() => File.Exists(Path.Combine(OnlineTests.folder, "options.txt")));
		Assert.Equal("\tvolume\t0.8\n", Table("options.txt"));
		Assert.Equal(0.8f, EvvivanCookies.GetFloat("volume"));

		EvvivanCookies.data.Clear();
		Evvivan.use.isWebPlayer = false;
		Application.platform = RuntimePlatform.OSXPlayer;
		Application.dataPath = Directory.CreateTempSubdirectory().FullName;
		Directory.CreateDirectory(Application.dataPath + "/Data");
		// Standalone builds read their cookies from config.evvivan in the Data folder under
		// dataPath, written here in the same encoding.
		File.WriteAllText(Application.dataPath + "/Data/config.evvivan", Query("orderHash\u001eh1\u001dorderName\u001eann\u001dorderEmail\u001ea@b\u001dorderID\u001e7\u001dorderTime\u001e0"));
		new GameObject("Standalone").AddComponent<EvvivanCookies>();
		// The platform is switched after the component has read the config, so Set below goes to
		// PlayerPrefs.
		Application.platform = RuntimePlatform.IPhonePlayer;
		Assert.False(EvvivanCookies.dataOK);	// no key for the order check
		Assert.Equal("h1", PlayerPrefs.GetString("hash"));
		EvvivanCookies.Set("laps", 3);
		Assert.Equal(3, PlayerPrefs.GetInt("laps"));
	}

	[Fact]
	public void AnAchievementIsAwardedOnceWithItsImageFadingInAndOutAndItsStatusComesBackOnTheNextLogIn()
	{
		Global g = Start();
		EvvivanAchievements achievements = EvvivanAchievements.instance;
		achievements.DidWithoutYield(1);	// not logged in: nothing
		LogIn("ann");
		// The achievement is claimed twice, but only one popup shows and the table holds it once.
		achievements.DidWithoutYield(1);
		achievements.DidWithoutYield(1);
		OnlineTests.Until(() => Screen().Contains("First Race"));
		PlayerLoop.Seconds(0.2f);
		// 0.2 s in, the window's alpha is between 0.1 and 0.99, so it is still fading in.
		Assert.Matches(@"== New Evvivan Achievement! == \{achievement_window\} \(alpha 0\.[1-9]\d\)\nimage 64x64 \(alpha .*\nFirst Race \(10 points\)", Screen());
		PlayerLoop.Seconds(1);
		Assert.Contains("Finish your first race. {achievement_description}\n", Screen() + "\n");
		// By about 4.2 s in, the popup object is gone.
		PlayerLoop.Seconds(3);
		Assert.Null(GameObject.Find("achievement popup"));
		Assert.Equal("1\n", Table("player_achievements.txt").Split('\t')[1]);
		g.FlowTitle();	// the title saves the profile; then log out and in again
		// Saving the profile writes the achievement status 1:1 into the player's row, the same
		// string SaveAchievements returns after the next log-in.
		OnlineTests.Until(() => Table("players.txt").Contains("\t1:1\t"));
		g.FlowLogin(true);
		PlayerLoop.Frames(2);
		Assert.Contains("[Log In]\n", Screen() + "\n");	// drawn as it is, the popup's colour gone with it
		LogIn("ann");
		Assert.Equal("1:1", achievements.SaveAchievements());
	}

	[Fact]
	public void TheGameSummaryRanksTheScoreTodayAndAllTimeMarksThePlayersRowBacksToTitleSavingTheRecordsAndSaysWhenItCantConnect()
	{
		// bob's 5000 is from long ago and cid's 100 is from today; ann's 150 beats cid today but
		// not bob all-time, so she is first today and second all-time.
		Start("players.txt", "h1\tann\tpw\t\t0\t0\t\tLaps:7\n", "leaderboard.txt", "1\th2\tbob\t5000\t2000-01-01\t\n2\th3\tcid\t100\t" + DateTime.Now.ToString("yyyy-MM-dd") + "\t\n");
		GameObject go = new GameObject("Scoring");
		go.SetActive(false);
		ScoreKeeper score = go.AddComponent<ScoreKeeper>();
		// The combo's type is set while the object is inactive, before ScoreKeeper wakes.
		score.combos[0].type = "drift";
		RecordKeeper records = go.AddComponent<RecordKeeper>();
		records.records = new[] { new DataRecord { name = "Laps" } };
		go.SetActive(true);
		LogIn("ann");
		// ann's Laps record of 7 is read from her profile row at log-in.
		Assert.Equal(7, records.GetValue("Laps", EnumRecordScope.Global));
		score.ScoreEvent("drift", "", 100);
		score.ScoreEvent("drift", "", 100);	// 150
		records.AddTo("Laps");
		EvvivanGameSummary.Show();
		OnlineTests.Until(() => Screen().Contains("cid"));
		Assert.Contains("1st {summary_line_value}\nToday {summary_line_label}\n2nd {summary_line_value}\nAll-Time", Screen());
		Assert.Contains("bob {summary_line_label}\n2 {summary_line_value_me}\n150 {summary_line_score_me}\nann {summary_line_label_me}\n3 ", Screen());
		Application.RegisterLevel("Germany", () => { });
		GUI.pressed = "Play Again";
		// Play Again passes through Blank for a frame before loading Germany.
		PlayerLoop.Frame();
		Assert.Equal("Blank", Application.loadedLevelName);
		PlayerLoop.Frame();
		Assert.Equal("Germany", Application.loadedLevelName);
		EvvivanGameSummary.Show();
		PlayerLoop.Frames(2);
		GUI.pressed = "Back to Title";
		// Back to Title saves the records, so Laps goes from 7 to 8 in the player's row.
		OnlineTests.Until(() => Table("players.txt").Contains("Laps:8"));
		Assert.Equal("UI_MainMenu", Application.loadedLevelName);
		// The summary then cannot reach the portal, and it shows a connection error.
		Evvivan.use.backURL = "http://portal.example/old_";	// where the portal no longer answers
		EvvivanGameSummary.Show();
		OnlineTests.Until(() => Screen().Contains("Connection error. Sorry!"));
	}
}
