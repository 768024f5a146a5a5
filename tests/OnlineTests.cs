/*
 * Drives the menu's online features against a local server on a fixed port. UseServer gives each
 * test a fresh data folder, starting the server once and repointing it afterwards, and Start opens
 * the menu on fresh data with the test account logged in. Until pumps frames with short real
 * sleeps while requests finish, and Ask sends one WWW and waits for its text. The tests upload
 * tracks, post scores, try codes and read competitions, then check the menu's lists and labels,
 * PlayerPrefs and the files written.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;

// The online jobs against the server stand-in, started once on its own port; each test gives it a fresh folder.
public class OnlineTests
{
	/// <summary>
	/// Both the proxy and the server use this port, so they must match.
	/// </summary>
	const int port = 18089;
	/// <summary>
	/// The server is static and so outlives each test; folder is internal because PortalTests reads
	/// and seeds tables in it.
	/// </summary>
	static Server server;
	internal static string folder;

	// The game's fixed addresses reach the server through the proxy, set before the first WWW.
	[ModuleInitializer]
	internal static void Proxy() { HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port); }

	internal static void UseServer()
	{
		folder = Directory.CreateTempSubdirectory().FullName;
		// After the first start, the running server is only pointed at the new folder, so the port
		// is never bound twice.
		if (server == null) server = Server.Start(port, folder); else server.Use(folder);
	}

	// The menu on fresh data, logged in as user 1001.
	static MainMenu Start()
	{
		UseServer();
		MainMenu menu = Menu.Open();
		Menu.LogIn(menu);
		return menu;
	}

	// Frames run until the answer has come.
	internal static void Until(Func<bool> done)
	{
		// At most 300 rounds of 10 ms of real sleep plus 0.02 s of game time each, about 3 s of
		// real waiting in all; the assert fails the test if the answer never came.
		for (int i = 0; i < 300 && !done(); i++) { Thread.Sleep(10); PlayerLoop.Seconds(0.02f); }
		Assert.True(done());
	}

	static string Ask(string url, WWWForm form = null)
	{
		// With a form the request is a POST of its fields; without one it is a plain GET.
		WWW www = form == null ? new WWW(url) : new WWW(url, form);
		Until(() => www.isDone);
		return www.text;
	}

	// A track placed on the server as the editor uploads it: its data and thumbnail, then its row.
	static void Upload(string name, string data)
	{
		string url = "http://tracks.example/transfer/";
		foreach (string ext in new[] { ".txt", ".png" })
		{
			WWWForm form = new WWWForm();
			// The .txt part carries the track text as UTF-8 and the .png part a blank 4 by 3
			// texture; each file is named after the track, which is where the server keeps it.
			form.AddBinaryData("theFile", ext == ".txt" ? System.Text.Encoding.UTF8.GetBytes(data) : new Texture2D(4, 3).EncodeToPNG(), name + ext);
			Ask(url + "Tracks_UploadTrackData.php?fbid=1001", form);
		}
		// The name is escaped because a track name may hold a fragment mark or letters beyond
		// ASCII, as the download test's name does.
		Ask(url + "Tracks_PostNewTrack.php?creatorfacebookid=1001&creatorfacebookusername=racer&locationtype=Italy&featured=0&RatingCount=0&RatingTotal=0&trackname=" + WWW.EscapeURL(name));
	}

	[Fact]
	public void TheUsersTrackListsItsPostedScoresBestFirstAndClearLeaderboardEmptiesThem()
	{
		MainMenu menu = Start();
		Upload("Loop", "0\t0\n");
		// Both scores go to track 6, the id the uploaded track gets; times of 95.5 and 81.25
		// seconds show as 1:35.5 and 1:21.2, so bob ranks first.
		foreach (string score in new[] { "ann&totaltimems=95.5&countrycode=US", "bob&totaltimems=81.25&countrycode=DE" })
			Assert.Equal("OK", Ask(MainMenu.DatabaseURL + "BrireRoF1_PostLB.php?facebookid=1&facebookemail=e&bestlapms=40&trackid=6&mode=1&facebookusername=" + score));
		Menu.Press("Button_Leaderboards");	// SetUpLeaderboards
		Until(() => menu.LeaderScrollList.Count == 6);	// after the built-in tracks' boards
		Menu.Press("LeaderListItem(Clone)");
		Until(() => menu.ScoreScrollList.Count == 2);
		Assert.Equal("Loop", menu.LeaderboardTitle.Text);
		Assert.Equal("1. bob  1:21.2  DE", ((UIListItemContainer)menu.ScoreScrollList.GetItem(0)).Text);
		Assert.Equal("2. ann  1:35.5  US", ((UIListItemContainer)menu.ScoreScrollList.GetItem(1)).Text);
		// Loop is the sixth board, at index 5; its button stays disabled while its board is shown.
		UIButton loop = (UIButton)menu.LeaderScrollList.GetItem(5).gameObject.GetComponent(typeof(UIButton));
		Assert.False(loop.controlIsEnabled);
		Menu.Press("Leaderboard_Italy");	// another board taken: the others come back
		Assert.True(loop.controlIsEnabled);
		menu.BroadcastMessage("ClearLeaderboard");
		// ClearLeaderboard also empties the score list, so only the leader list's items remain in
		// the count.
		Assert.Equal(5, menu.ScoreScrollList.Count + menu.LeaderScrollList.Count);
	}

	[Fact]
	public void AValidCodeWinsOnceThenIsUsedAndAWrongOneTriesAgain()
	{
		MainMenu menu = Start();
		// The same valid code is tried twice, first winning and then reported as won before; a
		// wrong code sends the player to try again.
		foreach (string[] c in new[] { new[] { "FASTLAP", "Panel_Prize" }, new[] { "FASTLAP", "Panel_PreviouslyWon" }, new[] { "NOPE", "Panel_TryAgain" } })
		{
			// Each round starts from the points panel, so that leaving it marks the server's
			// answer.
			menu.mainMenu.BringIn("Panel_Points");
			menu.CodeTextField.Text = c[0];
			Menu.Press("Button_TryCode");
			Until(() => menu.mainMenu.CurrentPanel.name != "Panel_Points");
			Assert.Equal(c[1], menu.mainMenu.CurrentPanel.name);
		}
		// Only the code that won is kept in PlayerPrefs.
		Assert.Equal(new[] { "FASTLAP" }, PlayerPrefsX.GetStringArray("UsedCodes"));
	}

	[Fact]
	public void AUsersTrackIsListedDownloadedWhileLoadingAndThenTakenFromTheDevice()
	{
		MainMenu menu = Start();
		const string name = "Café_#1";	// as the editor leaves it: a fragment's mark and a letter beyond ASCII
		Upload(name, "0\t0\n10\t0\n");
		Menu.Press("Button_Race");
		Menu.Press("ModeUser");
		Until(() => menu.CircuitScrollList.Count == 1);
		Assert.Equal(name, ((UIListItemContainer)menu.CircuitScrollList.GetItem(0)).Text);
		menu.SelectUser(name);
		// GoToRace moves to the loading level while the track still downloads, and the frame lets
		// that load begin.
		menu.GoToRace();
		PlayerLoop.Frame();
		Until(() => MainMenu.UserTrackDownloaded);
		Assert.Equal("UI_Loading", Application.loadedLevelName);
		// The download leaves the scenery in .nfo, the thumbnail in .png and the track text in
		// PlayerPrefs for the race to read.
		string path = Path.Combine(Application.persistentDataPath, name);
		Assert.Equal("Italy", File.ReadAllText(path + ".nfo"));
		Assert.Equal(File.ReadAllBytes(Path.Combine(folder, "Tracks", "1001", name + ".png")), File.ReadAllBytes(path + ".png"));
		Assert.Equal("0\t0\n10\t0\n", PlayerPrefs.GetString("InTrackData"));
		Assert.Equal(name, PlayerPrefs.GetString("InTrackName"));
		Assert.Equal("Italy", PlayerPrefs.GetString("InScenery"));
		Assert.Equal(6, MainMenu.DataBaseTrackID);
		Assert.Equal("racer", MainMenu.Creator);

		// The local copy is overwritten, so the reload below shows the track is taken from the
		// device: it is marked downloaded at once and carries the new text.
		File.WriteAllText(path + ".txt", "5\t5\n");
		menu = Menu.Load();
		menu.ModeUser("1001");
		Until(() => menu.CircuitScrollList.Count == 1);
		menu.SelectUser(name);
		Assert.True(MainMenu.UserTrackDownloaded);
		Assert.Equal("5\t5\n", PlayerPrefs.GetString("InTrackData"));
	}

	[Fact]
	public void TheRunningCompetitionIsShownAndNoneTurnsItOff()
	{
		MainMenu menu = Start();
		menu.BroadcastMessage("GetCompetition");
		// The icon's texture arrives last, so its presence marks the competition as fully read.
		Until(() => menu.CompetitionIcon.material.mainTexture);
		Assert.True(MainMenu.CompetitionActive);
		Assert.Equal(3, MainMenu.CompetitionTrackID);
		// A target time of 95 seconds is what the announcement shows as 1:35.
		Assert.Equal(95, MainMenu.Competition_TargetTime);
		Assert.Equal("RACE GERMANY UNDER 1:35 TO ENTER", menu.CompetitionAnnounce.Text);
		Assert.Equal("GERMANY GRAND PRIX CHALLENGE", menu.CompetitionDetailsHeadline.Text);
		Assert.Equal("http://microsite.example/rules.html", menu.CompetitionRules.URL);
		Assert.True(menu.CompetitionGarage.active);
		Assert.Equal(1, menu.CompetitionIcon.material.mainTexture.width);

		// An empty competition file on the server means no competition is running, and the
		// announcement and garage are turned off.
		File.WriteAllText(Path.Combine(folder, "competition.txt"), "");
		menu.BroadcastMessage("GetCompetition");
		Until(() => !MainMenu.CompetitionActive);
		Assert.Equal("", menu.CompetitionAnnounce.Text);
		Assert.False(menu.CompetitionGarage.active);
	}

	[Fact]
	public void TheRaceEntersTheCompetitionWithNoCodeOrOnceWithItsCodeAndAWrongOneIsInvalid()
	{
		PlayerLoop.Reset();
		UseServer();
		// These statics are set before the race level loads, and the race GUI's pre-race headline
		// on its first frame shows the one set here.
		MainMenu.CompetitionSelected = true;
		MainMenu.Competition_PreRaceHeadline_IOS = "QUALIFY";
		MainMenu.Competition_CodeEntryScreenHeadline_IOS = "YOUR CODE";
		Program.RegisterLevels();
		PlayerLoop.LoadNow("Germany");
		PlayerLoop.Frame();
		GameGUI gui = GameDirector.use.gui;
		Assert.Equal("QUALIFY", gui.Competition_PreRaceHeadline.Text);
		MainMenu.Competition_ConfirmationScreenHeadline_IOS = "ENTERED";
		MainMenu.Competition_ConfirmationScreenError1Headline_IOS = "INVALID";
		MainMenu.Competition_ConfirmationScreenError2Headline_IOS = "USED";
		// With no code required, Submit sends the entry at once and keeps the results group
		// hidden.
		MainMenu.Competition_CodeRequired_IOS = 0;
		gui.Submit();	// no code needed: the entry goes in with none
		Until(() => gui.Competition_ConfirmationHeadline.Text != "");
		Assert.Equal("ENTERED", gui.Competition_ConfirmationHeadline.Text);
		Assert.False(gui.groupResults.active);
		// The same code is accepted once and then reported as used, and an unknown code is
		// invalid; Competition_CodeValid holds the outcome as text.
		foreach (string[] c in new[] { new[] { "GP-1001", "ENTERED", "true" }, new[] { "GP-1001", "USED", "false" }, new[] { "GP-9", "INVALID", "false" } })
		{
			// The headline is cleared before each try so that Until waits for this try's answer.
			gui.Competition_ConfirmationHeadline.Text = "";
			gui.CodeTextField.Text = c[0];
			gui.TryCode();
			Until(() => gui.Competition_ConfirmationHeadline.Text != "");
			Assert.Equal(c[1], gui.Competition_ConfirmationHeadline.Text);
			Assert.Equal(c[2], MainMenu.Competition_CodeValid);
			Assert.True(gui.groupCodeConfirmation.active);
		}
		Assert.Equal("United States", MainMenu.Competition_CodeCountry);
		Assert.Equal("Magazine", MainMenu.Competition_CodeOrigin);
		MainMenu.Competition_CodeRequired_IOS = 1;
		gui.Submit();	// a code needed: its entry shows
		Assert.Equal("YOUR CODE", gui.Competition_CodeEntryHeadline.Text);
		// CompetitionSelected is static, so it is reset here to keep it from reaching later tests.
		MainMenu.CompetitionSelected = false;
	}
}
