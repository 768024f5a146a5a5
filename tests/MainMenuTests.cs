/*
 * Starts a fresh player at the main menu and checks garage cycling, upgrades, points, prize codes,
 * options, locale, race setup, user tracks, panel history, animations and one-time reports. Start
 * resets the culture, captures the console into log, opens the menu and, when prefs are given,
 * writes them and loads the menu again so that they take effect. Several checks read the plugin
 * calls written to that log.
 */
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	static MainMenu menu;
	static StringWriter log;

	// A fresh player at the main menu, with the log kept; prefs given as name, value pairs go over the first start's, then the menu loads again.
	static void Start(params object[] prefs)
	{
		// Invariant culture, so numbers are grouped with commas, as in 12,000.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		System.Console.SetOut(log = new StringWriter());
		menu = Menu.Open();
		// Values are cast to int, so only integer prefs can be passed this way.
		for (int i = 0; i < prefs.Length; i += 2) PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
		if (prefs.Length > 0) menu = Menu.Load();
	}

	[Fact]
	public void StartSetsUpTheGameThenBringsInTheMainPanelAfterASecondAndAHalf()
	{
		Start();
		Assert.Equal(1, PlayerPrefs.GetInt("HasCar3"));
		Assert.Equal(0.7f, PlayerPrefs.GetFloat("SoundVolume"));
		Assert.Equal(0, PlayerPrefs.GetInt("TracksMade20"));
		Assert.Equal("Flag_" + Language.GetLanguage(), menu.Flag.material.mainTexture.name);
		foreach (string call in new[] { "REGISTERED FOR URBAN AIRSHIP PUSH", "AdMob_iOS.init(YOUR_ADMOB_PUBLISHER_ID_IPAD)", "GameCenterBinding.isGameCenterAvailable()" })
			Assert.Contains(call, log.ToString());

		// Prefs set before the reload: car index 3 shows as Car 4. After one second only the title
		// panel is up, and by the second second the main panel has come in.
		PlayerPrefs.SetInt("Points", 12000);
		PlayerPrefs.SetInt("CarSelected", 3);
		PlayerLoop.LoadNow("UI_MainMenu");
		PlayerLoop.Seconds(1);
		menu = (MainMenu)Object.FindObjectOfType(typeof(MainMenu));
		Assert.Equal("Panel_Title", menu.titleBar.CurrentPanel.name);
		Assert.Null(menu.mainMenu.CurrentPanel);
		Assert.Equal("12,000", menu.PlayerPoints.Text);
		Assert.Equal("Car 4", menu.PlayerCarTitle.Text);
		PlayerLoop.Seconds(1);
		Assert.Equal("Panel_Main", menu.mainMenu.CurrentPanel.name);
	}

	[Fact]
	public void TheGarageCyclesThroughTheOwnedCarsOnly()
	{
		// HasCarN is car index N, named Car N+1. With 1 and 3 cleared, the owned cars are index 0
		// (Car 1) and index 2 (Car 3), so Next goes Car 1, Car 3, then wraps back to Car 1.
		Start("HasCar1", 0, "HasCar3", 0);
		Menu.Press("NextCar");
		Assert.Equal("Car 3", menu.PlayerCarTitle.Text);
		Assert.Equal("297 kph", menu.PlayerTopSpeed.Text);
		Assert.Equal("596 kg", menu.PlayerWeight.Text);
		Assert.Equal("CarPaint2", menu.CarMaterial.mainTexture.name);
		Assert.Equal(2, PlayerPrefs.GetInt("CarSelected"));
		Assert.Equal("Car 3", PlayerPrefs.GetString("CarName"));
		Menu.Press("NextCar");
		Assert.Equal("Car 1", menu.PlayerCarTitle.Text);
		Menu.Press("PreviousCar");
		Assert.Equal("Car 3", menu.PlayerCarTitle.Text);
	}

	[Fact]
	public void TheCarButtonsHideWithOneCarAndShowWithTheSecond()
	{
		// Clearing indexes 1 to 3 leaves one car, so both arrows hide until a second car is owned
		// and the menu reloads.
		Start("HasCar1", 0, "HasCar2", 0, "HasCar3", 0);
		Assert.False(menu.NextCar.active);
		Assert.False(menu.PreviousCar.active);
		PlayerPrefs.SetInt("HasCar1", 1);
		menu = Menu.Load();
		Menu.Press("NextCar");
		Assert.Equal("Car 2", menu.PlayerCarTitle.Text);
	}

	[Fact]
	public void AnUpgradeSpendsPointsMovesItsSliderAndImprovesTheCar()
	{
		// Engine0 40 shows as 0.4 on the slider. One upgrade raises it to 60, which shows as 0.6,
		// and costs 2,000 of the 3,500 points.
		Start("Points", 3500, "Engine0", 40);
		Menu.Press("Button_Upgrade");
		Assert.Equal(0.4f, menu.EngineSlider.Value, 3);
		Menu.Press("EngineButton");
		Assert.Equal(0.6f, menu.EngineSlider.Value, 3);
		Assert.Equal("1,500", menu.PlayerPoints.Text);
		Assert.Equal(316, PlayerPrefs.GetInt("TopSpeed0"));
		Assert.Equal(3.85f, PlayerPrefs.GetFloat("Accel0"), 3);
		Assert.False(menu.EngineButton.controlIsEnabled);
		Menu.Press("ChassisButton");
		Assert.Equal(0.2f, menu.ChassisSlider.Value, 3);
		Assert.Equal(562, PlayerPrefs.GetInt("Weight0"));
		Menu.Press("Button_Back");
		Assert.Equal("316 kph", menu.PlayerTopSpeed.Text);
		Assert.Equal(0.6f, menu.EngineSlider1.Value, 3);
	}

	[Fact]
	public void AnUpgradeChangesNothingPastTheTopLevelOrWithTooFewPoints()
	{
		// At Engine0 100 the engine upgrade charges nothing. Two chassis upgrades cost 1,500 each
		// (3,500 to 500), after which both buttons are off. A third press, or a direct
		// UpgradeChassis call that goes around the button, changes neither the slider nor the
		// points.
		Start("Points", 3500, "Engine0", 100);
		Menu.Press("Button_Upgrade");
		Menu.Press("EngineButton");
		Assert.Equal("3,500", menu.PlayerPoints.Text);
		Assert.Equal(310, PlayerPrefs.GetInt("TopSpeed0"));
		Menu.Press("ChassisButton");
		Menu.Press("ChassisButton");
		Assert.Equal("500", menu.PlayerPoints.Text);
		Assert.False(menu.EngineButton.controlIsEnabled);
		Assert.False(menu.ChassisButton.controlIsEnabled);
		Menu.Press("ChassisButton");
		menu.UpgradeChassis();
		Assert.Equal(0.4f, menu.ChassisSlider.Value, 3);
		Assert.Equal("500", menu.PlayerPoints.Text);
	}

	[Fact]
	public void PointsShowInThousandsAndAWinningCodeGivesAPrize()
	{
		Start("HasCar1", 0);
		// Grouping is applied at every thousand. A PointTransaction of the same amount brings the
		// points back to 0 from the fresh player's starting 0.
		menu.AddPlayerPoints(1234567);
		Assert.Equal("1,234,567", menu.PlayerPoints.Text);
		menu.PointTransaction(-1234567);
		Assert.Equal("0", menu.PlayerPoints.Text);

		menu.CodeTextField.Text = "CODE";
		// Each seed picks a prize. Seed 7 gives 10,000 points and clears the code field; seed 4
		// gives car index 1 (Car 2) and sets its HasCar1 pref.
		Random.seed = 7;
		menu.WinningCode();
		Assert.Equal(Language.Get("YOU WON") + " 10,000 " + Language.Get("POINTS") + "!", menu.PrizeText.Text);
		Assert.Equal("10,000", menu.PlayerPoints.Text);
		Assert.Equal("", menu.CodeTextField.Text);
		Assert.Equal("Panel_Prize", menu.mainMenu.CurrentPanel.name);
		Random.seed = 4;
		menu.WinningCode();
		Assert.Equal(Language.Get("YOU WON") + " " + Language.Get("THE") + " Car 2!", menu.PrizeText.Text);
		Assert.Equal(1, PlayerPrefs.GetInt("HasCar1"));
		Menu.Press("Button_OK");
		Assert.Equal("Panel_Main", menu.mainMenu.CurrentPanel.name);
	}

	[Fact]
	public void AChosenCountryIsStoredAndShownOnTheLocaleButton()
	{
		Start();
		// Logged in first; in FacebookTests the locale button is shown only while logged in.
		Menu.LogIn(menu);
		foreach (string button in new[] { "Button_Options", "Button_Locale", "Button_SouthKorea", "Button_Back" }) Menu.Press(button);
		Assert.Equal("KR", PlayerPrefs.GetString("User_locale"));
		Assert.Equal("South Korea", PlayerPrefs.GetString("User_country"));
		Assert.Equal("Panel_Options", menu.mainMenu.CurrentPanel.name);
		Assert.Equal(Language.Get("South Korea"), menu.Text_Locale.Text);
	}

	[Fact]
	public void OptionsStoreTiltSoundAndPushNotesAndShowThemAgain()
	{
		Start();
		Menu.Press("Button_Options");
		Assert.Equal(0.7f, menu.SoundSlider.Value, 3);
		// The sound setting reaches both audio sources, and turning push notes off logs the
		// unregister call. Reopening the options shows the stored values again.
		menu.SoundSlider.Slide(0.3f);
		menu.TiltSlider.Slide(0.8f);
		menu.PushNotesButton.ToggleState();
		PlayerLoop.Frame();
		Assert.Equal(0.3f, menu.AmbientSound.audio.volume, 3);
		Assert.Equal(0.3f, menu.ButtonSound.audio.volume, 3);
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("Tilt"), 3);
		Assert.Equal(0, PlayerPrefs.GetInt("PushNotes"));
		Assert.Contains("NotificationServices.UnregisterForRemoteNotifications()", log.ToString());
		Menu.Press("Button_Back");
		Menu.Press("Button_Options");
		Assert.Equal(1, menu.PushNotesButton.StateNum);
		Assert.Equal(0.8f, menu.TiltSlider.Value, 3);

		// The log is cleared so that the reload below can show push registration is skipped while
		// push notes are off.
		log.GetStringBuilder().Clear();
		menu = Menu.Load();
		Assert.Equal(0.3f, menu.AmbientSound.audio.volume, 3);
		Assert.DoesNotContain("REGISTERED FOR URBAN AIRSHIP PUSH", log.ToString());
	}

	[Fact]
	public void RaceSetupShowsTheLoadOutAndTheCompetitionMarks()
	{
		Start();
		// Static competition settings: track 5 marks only the Circuit of the Americas button, and
		// choosing it with a single race sets mode 2 and selects the competition.
		MainMenu.CompetitionActive = true;
		MainMenu.CompetitionTrackID = 5;
		foreach (string button in new[] { "Button_Race", "Button_World" }) Menu.Press(button);
		Assert.True(GameObject.Find("Button_CircuitOfTheAmericas/CompetitionMark").renderer.enabled);
		Assert.False(GameObject.Find("Button_Monaco/CompetitionMark").renderer.enabled);
		Menu.Press("Button_CircuitOfTheAmericas");
		Menu.Press("Button_Single");
		Assert.Equal(Language.Get("PRO CIRCUIT") + " " + Language.Get("WORLD"), menu.LoadOutCircuit.Text);
		Assert.Equal(Language.Get("CIRCUIT OF THE AMERICAS"), menu.LoadOutTrack.Text);
		Assert.Equal(Language.Get("SINGLE RACE"), menu.LoadOutMode.Text);
		Assert.Equal("2", menu.LoadOutLaps.Text);
		Assert.Equal(2, MainMenu.DataBaseMode);
		Assert.True(MainMenu.CompetitionSelected);
		Assert.True(GameObject.Find("Panel_LoadOut/CompetitionMark").renderer.enabled);

		// Monaco with pass-and-play drops the competition selection and mark and gives track id 1.
		foreach (string button in new[] { "Button_Back", "Button_Back", "Button_Monaco", "Button_Pass" }) Menu.Press(button);
		Assert.False(MainMenu.CompetitionSelected);
		Assert.False(GameObject.Find("Panel_LoadOut/CompetitionMark").renderer.enabled);
		Assert.Equal(Language.Get("PASS AND PLAY"), menu.LoadOutMode.Text);
		Assert.Equal(1, MainMenu.DataBaseTrackID);
	}

	[Fact]
	public void LoadingATrackWhoseDownloadNeverEndsShowsTheConnectionPanelAfterTheTimeOut()
	{
		Start();
		// Port 0 lets the system choose a free port. The listener accepts nothing, so the download
		// never completes.
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		WebCalls.TrackDownload = new WWW("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/");
		menu.SelectUser("42");
		menu.GoToRace();
		// Still loading at 39 seconds and on the connect panel by 41, so the timeout falls in
		// between.
		PlayerLoop.Seconds(39);
		UIPanelManager screen = (UIPanelManager)Object.FindObjectOfType(typeof(UIPanelManager));
		Assert.Equal("Panel_Loading", screen.CurrentPanel.name);
		PlayerLoop.Seconds(2);
		Assert.Equal("Panel_Connect", screen.CurrentPanel.name);
		Assert.Equal("UI_Loading", Application.loadedLevelName);
		// The listener is stopped and the static download cleared, so neither carries over into
		// another test.
		server.Stop();
		WebCalls.TrackDownload = null;
	}

	[Fact]
	public void ATrackOnTheDeviceIsListedChosenAndDeleted()
	{
		Start();
		string dir = Application.persistentDataPath + "/";
		// A device track is its .txt points, a .png thumbnail (64 by 48 here) and a .nfo holding
		// the scenery. The two exported files have no thumbnail.
		File.WriteAllText(dir + "ring.txt", "0\t0\n10\t0\n10\t10\n");
		File.WriteAllBytes(dir + "ring.png", new Texture2D(64, 48).EncodeToPNG());
		File.WriteAllText(dir + "ring.nfo", "Italy\n");
		foreach (string export in new[] { "TrackPlay_1", "TrackPreview_1" }) File.WriteAllText(dir + export + ".txt", "1\t2\n");	// exported: no thumbnail
		menu = Menu.Load();
		Menu.Press("Button_Race");
		Menu.Press("Button_World");
		Assert.Equal(3, menu.TrackScrollList.Count);	// the list goes on past the tracks without a thumbnail, in any order
		UIListItemContainer item = (UIListItemContainer)System.Array.Find(menu.TrackScrollList.GetComponentsInChildren(typeof(UIListItemContainer)), i => ((UIListItemContainer)i).Text == "ring");
		Assert.Equal("ring", item.Text);
		Assert.Equal(8, menu.LeaderScrollList.Count);	// after the built-in tracks' boards
		// The height 48 shows that the thumbnail was read from ring.png.
		Assert.Equal(48, item.transform.Find("Preview").renderer.material.mainTexture.height);

		// Choosing the track copies its file text, its name and its .nfo scenery into prefs;
		// deleting it removes both the .txt and the .png.
		Menu.Press("SetUserTrack", "ring");
		Assert.Equal("0\t0\n10\t0\n10\t10\n", PlayerPrefs.GetString("InTrackData"));
		Assert.Equal("ring", PlayerPrefs.GetString("InTrackName"));
		Assert.Equal("Italy", PlayerPrefs.GetString("InScenery"));
		Menu.Press("DeleteUserTrack", "ring");
		Assert.False(File.Exists(dir + "ring.txt"));
		Assert.False(File.Exists(dir + "ring.png"));
		Assert.Contains("Track Deleted", log.ToString());
	}

	[Fact]
	public void OlderTracksGetMonacoAndATrackThatCantBeDeletedIsSaidSo()
	{
		Start();
		string dir = Application.persistentDataPath + "/";
		// old has no .nfo, and older's .nfo reads Monoco; both load with Monaco as their scenery.
		File.WriteAllText(dir + "old.txt", "1\t2\n");
		File.WriteAllText(dir + "older.txt", "1\t2\n");
		File.WriteAllText(dir + "older.nfo", "Monoco\n");
		foreach (string track in new[] { "old", "older" })
		{
			menu.mainMenuHelper.SetUserTrack(track);
			Assert.Equal("Monaco", PlayerPrefs.GetString("InScenery"));
		}
		// A 300-character name matches no track file here, and the error line is logged.
		menu.DeleteUserTrack(new string('x', 300));
		Assert.Contains("ERROR>> Track not deleted!", log.ToString());
	}

	[Fact]
	public void PanelsComeBackTheGarageAndTextsMoveOverFramesAndTheCreditsWrap()
	{
		Start();
		Assert.Equal("Panel_Main", MainMenu.Panel);
		// Back from the points panel returns to the upgrade panel it was opened from, not to the
		// main panel.
		Menu.Press("Button_Upgrade");
		Menu.Press("Button_Points");
		Menu.Press("Button_Back");
		Assert.Equal("Panel_Upgrade", menu.mainMenu.CurrentPanel.name);

		// Both animations run over frames: partway after ten, and finished after a further second,
		// with the garage at (0, -0.5, 0) and the points text fully transparent.
		menu.MoveGarageIn();
		menu.FadeTextOut();
		PlayerLoop.Frames(10);
		Assert.InRange(menu.GarageObject.transform.localPosition.x, -6.4f, -0.1f);
		Assert.InRange(menu.PlayerPoints.Color.a, 0.1f, 0.9f);
		PlayerLoop.Seconds(1);
		Assert.Equal(new Vector3(0, -0.5f, 0), menu.GarageObject.transform.localPosition);
		Assert.Equal(0, menu.PlayerPoints.Color.a);

		Menu.Press("Button_Back");
		Menu.Press("Button_Leaderboards");
		Menu.Press("Button_Back");
		Assert.Contains("AdMob_iOS.createBanner(-10, -10)", log.ToString());
		Assert.Contains("HIDE AD MOB", log.ToString());

		Menu.Press("Button_Options");
		Menu.Press("Button_Credits");
		// After 35 seconds the credits have scrolled round to a position between -0.2 and 0. Once
		// Back is pressed, the position stays where it stopped.
		PlayerLoop.Seconds(35);
		Assert.InRange(menu.CreditsScroll.ScrollPosition, -0.2f, 0);
		Menu.Press("Button_Back");
		float stopped = menu.CreditsScroll.ScrollPosition;
		PlayerLoop.Seconds(1);
		Assert.Equal(stopped, menu.CreditsScroll.ScrollPosition);
	}

	[Fact]
	public void AchievementsAreReportedOnceAndFlurryStartsOnceARun()
	{
		// TracksMade 5 reports achievement 10001 at 100 but not 10002, and stores the TracksMade5
		// flag, so reloads report nothing again.
		Start("TracksMade", 5);
		Assert.Contains("reportAchievement(10001, 100)", log.ToString());
		Assert.DoesNotContain("reportAchievement(10002", log.ToString());
		Assert.Equal(1, PlayerPrefs.GetInt("TracksMade5"));
		Menu.Press("Button_MoreGames");
		Assert.Contains("Application.OpenURL(http://microsite.example/redirect/itunes.php)", log.ToString());
		menu.QuitGame();
		Assert.False(PlayerPrefs.HasKey("Flurry"));

		log.GetStringBuilder().Clear();
		// The log is not cleared between these two loads. Splitting it on startSession gives 2
		// parts, so exactly one session start was logged over both loads.
		menu = Menu.Load();
		Assert.DoesNotContain("reportAchievement", log.ToString());
		Assert.Contains("FlurryBinding.startSession", log.ToString());
		menu = Menu.Load();
		Assert.Equal(2, log.ToString().Split("startSession").Length);
	}
}
