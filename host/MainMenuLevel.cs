/*
 * Builds the garage menu level entirely in code when it loads. RunTimeScripts carries MainMenu,
 * MainMenuHelper and WebCalls, and these share one set of scroll lists and list-item templates, so
 * a change to one reference has to be kept in step with the others. Nearly every button is made by
 * Build.Button, which both brings a panel in through the GUI camera's PanelManager and sends a
 * named method to MainMenu or a helper. The list-item templates hang under an inactive Prefabs
 * object. Build.Fill runs last, so placeholders go only to the MainMenu fields still unset by the
 * steps above.
 */
using UnityEngine;

// UI_MainMenu, the garage: Global with the portal's client, MainMenu and MainMenuHelper on RunTimeScripts, the panels under the
// GUI camera's panel manager, the title bar, the texts over the garage, the garage with its car, and the sound objects.
public static class MainMenuLevel
{
	/// <summary>
	/// Parallel to trackNames: index i names the same track in both arrays, so the two must keep
	/// the same order and length. These forms make the button names, the Select method names
	/// (SelectMonaco) and the leaderboard item names.
	/// </summary>
	static readonly string[] tracks = { "Monaco", "Italy", "Germany", "ValeroCornerStore", "CircuitOfTheAmericas" };
	/// <summary>
	/// Shown forms of the tracks: the world panel's labels (upper-cased) and the texts of the
	/// leaderboard items. Position i + 1 becomes the track's number, so Monaco is 1 and Circuit of
	/// The Americas is 5.
	/// </summary>
	static readonly string[] trackNames = { "Monaco", "Italy", "Germany", "Valero Corner Store", "Circuit of The Americas" };
	/// <summary>
	/// Each name serves both as its button's label (upper-cased) and as the MainMenu method that
	/// the button sends, so "French" calls French.
	/// </summary>
	static readonly string[] languages = { "English", "French", "Spanish", "German", "Portuguese", "Polish", "Czech", "Slovak" };
	/// <summary>
	/// Eight codes, the same count as languages; CountryFlag[i] is the texture named "Flag_" +
	/// flags[i], made in this order.
	/// </summary>
	static readonly string[] flags = { "EN", "FR", "ES", "DE", "PT", "PL", "CS", "SK" };
	/// <summary>
	/// Each country is a button's name suffix, its label (spaced) and the MainMenu method that it
	/// sends.
	/// </summary>
	static readonly string[] countries = { "Austria", "Belgium", "CzechRepublic", "France", "Germany", "Poland", "Portugal", "Slovakia", "Spain",
		"Switzerland", "UnitedKingdom", "UnitedStates", "Italy", "Netherlands", "Australia", "Japan", "Singapore", "Bahrain", "Brazil", "Argentina",
		"Hungary", "Canada", "SouthKorea", "UAE", "SouthAfrica", "India", "Malaysia", "Russia" };

	/// <summary>
	/// Registered by Program.RegisterLevels as the builder of UI_MainMenu, and run when that level
	/// loads.
	/// </summary>
	public static void Make()
	{
		// The object that every OnIn message below targets, and the one that Program's send falls
		// back to when no object is named.
		GameObject scripts = new GameObject("RunTimeScripts");
		MainMenu menu = scripts.AddComponent<MainMenu>();
		MainMenuHelper helper = scripts.AddComponent<MainMenuHelper>();
		menu.mainMenuHelper = helper;
		scripts.AddComponent<FlurryController>();
		scripts.AddComponent<FacebookCalls>();
		// Kept so that the user-circuit list item can be handed to WebCalls further down.
		WebCalls web = scripts.AddComponent<WebCalls>();
		Build.Global();
		// One line per car in Data/CarName.txt. Its line count sets how many paint textures are
		// made, so File.ReadAllLines throws here if the file is absent.
		menu.CarName = Build.Lines("CarName.txt");
		// Templates are parented here. Switching the parent off keeps them out of the shown level
		// while lists and Fill still hold references to them.
		Transform prefabs = Build.Obj("Prefabs", null).transform;
		prefabs.gameObject.SetActive(false);

		new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
		menu.GUICam = new GameObject("GUI Camera", typeof(Camera));
		menu.GUICam.camera.orthographic = true;
		Transform gui = menu.GUICam.transform;

		// The garage: the selected car, painted with its texture.
		menu.GarageObject = Build.Obj("Garage", null);
		// The chained assignment puts the CarPaint material on the car's renderer and also stores
		// that same material in CarMaterial.
		menu.CarMaterial = Build.Obj("Car", menu.GarageObject.transform, typeof(MeshRenderer)).renderer.material = Build.Material("CarPaint");
		// One blank texture per car name: three lines in CarName.txt give CarPaint0, CarPaint1 and
		// CarPaint2.
		menu.CarPaint = new Texture2D[menu.CarName.Length];
		for (int i = 0; i < menu.CarPaint.Length; i++) menu.CarPaint[i] = Build.Texture("CarPaint" + i);

		// Over the garage: points, the car and its stats, the competition badge.
		menu.PlayerPointsLabel = Build.Text("PlayerPointsLabel", gui, "POINTS", "POINTS");
		// These texts start empty and carry no localization key, unlike the points label above
		// them.
		menu.PlayerPoints = Build.Text("PlayerPoints", gui, "");
		menu.PlayerCarTitle = Build.Text("PlayerCarTitle", gui, "");
		menu.PlayerTopSpeed = Build.Text("PlayerTopSpeed", gui, "");
		menu.Player0to60 = Build.Text("Player0to60", gui, "");
		menu.PlayerWeight = Build.Text("PlayerWeight", gui, "");
		menu.CompetitionAnnounce = Build.CompetitionText("CompetitionAnnounce", gui, "Competition_GarageScreenHeadline_IOS");
		menu.CompetitionGarage = Build.Obj("CompetitionGarage", gui);
		// The icon also gets its own CompetitionInfo, alongside the CompetitionAnnounce text.
		menu.CompetitionIcon = Build.Obj("CompetitionIcon", menu.CompetitionGarage.transform, typeof(MeshRenderer), typeof(CompetitionInfo)).renderer;
		// Made without a panel manager, so pressing it only sends CompetitionIn and brings in no
		// panel.
		menu.CompetitionButton = Build.Button("CompetitionButton", menu.CompetitionGarage.transform, "COMPETITION", menu, "CompetitionIn").gameObject;

		// The title bar.
		menu.titleBar = Build.Add<UIPanelManager>("TitleBar", gui);
		Transform title = Build.Panel("Panel_Title", menu.titleBar);
		Build.OnIn(title, scripts, "SetUpUserTrackList");	// the title comes in once, at the start: the tracks made on the device are listed then
		Build.Text("Text_Title", title, "GARAGE", "GARAGE");
		menu.UsernameText = Build.Text("UsernameText", title, "");
		menu.UserProfilePicture = Build.Obj("UserProfilePicture", title, typeof(MeshRenderer));
		menu.FacebookTexture = Build.Texture("FacebookPicture");

		// None of this level's panels is passed shown, so each one starts inactive until its
		// manager brings it in.
		UIPanelManager pm = menu.mainMenu = Build.Add<UIPanelManager>("PanelManager", gui);

		Transform main = Build.Panel("Panel_Main", pm);
		// These slider fields differ from EngineSlider and ChassisSlider on the upgrade panel.
		menu.EngineSlider1 = Build.Add<UISlider>("EngineSlider1", main);
		menu.ChassisSlider1 = Build.Add<UISlider>("ChassisSlider1", main);
		menu.PreviousCar = Build.Button("PreviousCar", main, "PREVIOUS", menu, "ChangeCarPrevious").gameObject;
		// The car-cycling buttons also carry CarSelectButton, alongside the MainMenu method they
		// send.
		menu.PreviousCar.AddComponent<CarSelectButton>();
		menu.NextCar = Build.Button("NextCar", main, "NEXT", menu, "ChangeCarNext").gameObject;
		menu.NextCar.AddComponent<CarSelectButton>();
		Build.Button("Button_Race", main, "RACE", menu, "RaceIn", pm, "Panel_Race");
		Build.Button("Button_Upgrade", main, "UPGRADE", menu, "UpgradeIn", pm, "Panel_Upgrade");
		Build.Button("Button_Points", main, "GET POINTS", menu, "PointsIn", pm, "Panel_Points");
		Build.Button("Button_Leaderboards", main, "LEADERBOARDS", menu, "LeaderBoardsIn", pm, "Panel_Leaderboards");
		Build.Button("Button_Options", main, "OPTIONS", menu, "OptionsIn", pm, "Panel_Options");
		// No panel given: the button only sends its method to MainMenu.
		Build.Button("Button_TrackEditor", main, "TRACK EDITOR", menu, "TrackEditor");
		Build.Button("Button_MoreGames", main, "MORE GAMES", menu, "MoreGames");
		menu.QuitButton = Build.Button("QuitButton", main, "QUIT", menu, "QuitGame").gameObject;

		// Race: the pro circuit or the user circuits, a track, a mode, then the load-out.
		Transform race = Build.Panel("Panel_Race", pm);
		Build.Button("Button_World", race, "PRO CIRCUIT", menu, "ModeWorld", pm, "Panel_World");
		// The user-circuit entry is a list item container. The button inside it is the one that
		// gets pressed.
		menu.UserCircuitButton = Build.Add<UIListItemContainer>("UserCircuitButton", race);
		UIButton userCircuit = Build.Button("Button", menu.UserCircuitButton.transform, "USER CIRCUIT", null, "ModeUser");
		// Replaces the null target passed above, so ModeUser goes to the button's own
		// WebUserCircuitInfo and not to MainMenu.
		userCircuit.scriptWithMethodToInvoke = userCircuit.gameObject.AddComponent<WebUserCircuitInfo>();
		Build.Button("Button_Back", race, "BACK", menu, "RaceOut", pm, "Panel_Main");

		Transform world = Build.Panel("Panel_World", pm);
		for (int i = 0; i < tracks.Length; i++)
		{
			// For Germany (i = 2): the name is Button_Germany, the label GERMANY, the method sent
			// SelectGermany, and the button brings in Panel_Mode.
			Transform track = Build.Button("Button_" + tracks[i], world, trackNames[i].ToUpper(), menu, "Select" + tracks[i], pm, "Panel_Mode").transform;
			CompetitionMode mark = Build.Obj("CompetitionMark", track, typeof(MeshRenderer), typeof(CompetitionMode)).GetComponent<CompetitionMode>();
			mark.TrackSelect = true;
			// One-based, matching the TrackID that the leaderboard items get below.
			mark.TrackNumber = i + 1;
		}
		// A track made on the device: a tap chooses it, its delete button deletes it (the host's press gives them its name).
		menu.TrackScrollList = helper.TrackScrollList = Build.Add<UIScrollList>("TrackScrollList", world);
		// A template under Prefabs. Its own button sends SetUserTrack to the helper, and Program's
		// press with an argument finds it by the item's label text.
		UIButton userTrack = Build.Control<UIButton>("TrackListItem", prefabs, helper, "SetUserTrack");
		userTrack.gameObject.AddComponent<UIListItemContainer>();
		Build.Text("Label", userTrack.transform, "");
		Build.Obj("Preview", userTrack.transform, typeof(MeshRenderer));
		// Sits inside the item, so press DeleteUserTrack <track> finds it through the enclosing
		// item's text, even though every copy shares this name.
		Build.Button("Button_Delete", userTrack.transform, "DELETE", menu, "DeleteUserTrack");
		// MainMenu and the helper share this one template.
		menu.TrackListItem = helper.TrackListItem = userTrack.gameObject;
		// No script and no method: this button only changes the panel.
		Build.Button("Button_Back", world, "BACK", null, null, pm, "Panel_Race");

		Transform mode = Build.Panel("Panel_Mode", pm);
		Build.Button("Button_Trial", mode, "TIME TRIAL", menu, "ModeTrial", pm, "Panel_LoadOut");
		Build.Button("Button_Single", mode, "SINGLE RACE", menu, "ModeSingle", pm, "Panel_LoadOut");
		Build.Button("Button_Pass", mode, "PASS AND PLAY", menu, "ModePass", pm, "Panel_LoadOut");
		Build.Button("Button_Back", mode, "BACK", null, null, pm, "Panel_World");

		Transform loadOut = Build.Panel("Panel_LoadOut", pm);
		// Each time the load-out panel comes in, LoadOutIn is sent to RunTimeScripts.
		Build.OnIn(loadOut, scripts, "LoadOutIn");
		menu.LoadOutCircuit = Build.Text("LoadOutCircuit", loadOut, "");
		menu.LoadOutTrack = Build.Text("LoadOutTrack", loadOut, "");
		menu.LoadOutMode = Build.Text("LoadOutMode", loadOut, "");
		menu.LoadOutLaps = Build.Text("LoadOutLaps", loadOut, "");
		// The load-out's competition badge stays active: MainMenu shows and hides it by its colour's alpha.
		menu.CompetitionIconLoadOut = Build.Obj("CompetitionIconLoadOut", gui, typeof(MeshRenderer), typeof(CompetitionInfo)).renderer;
		// ModeSelect here, where the world panel's marks use TrackSelect with a track number.
		Build.Obj("CompetitionMark", loadOut, typeof(MeshRenderer), typeof(CompetitionMode)).GetComponent<CompetitionMode>().ModeSelect = true;
		Build.Button("Button_Go", loadOut, "GO", menu, "GoToRace");
		Build.Button("Button_Back", loadOut, "BACK", menu, "LoadOutOut", pm, "Panel_Mode");

		Transform upgrade = Build.Panel("Panel_Upgrade", pm);
		// SliderHelper sits on the upgrade panel itself, not on either slider.
		upgrade.gameObject.AddComponent<SliderHelper>();
		menu.EngineSlider = Build.Add<UISlider>("EngineSlider", upgrade);
		menu.ChassisSlider = Build.Add<UISlider>("ChassisSlider", upgrade);
		menu.EngineButton = Build.Button("EngineButton", upgrade, "UPGRADE ENGINE", menu, "UpgradeEngine");
		menu.ChassisButton = Build.Button("ChassisButton", upgrade, "UPGRADE CHASSIS", menu, "UpgradeChassis");
		Build.Button("Button_Points", upgrade, "GET POINTS", menu, "PointsIn", pm, "Panel_Points");
		Build.Button("Button_Back", upgrade, "BACK", menu, "UpgradeOut", pm, "Panel_Main");

		// Points: a bonus code, and what it gives.
		Transform points = Build.Panel("Panel_Points", pm);
		menu.CodeTextField = Build.Add<UITextField>("CodeTextField", points);
		Build.Button("Button_TryCode", points, "ENTER CODE", menu, "TryCode");
		// No panel manager: this BACK only sends PointsOut, unlike the other panels' BACK buttons.
		Build.Button("Button_Back", points, "BACK", menu, "PointsOut");
		// No button in this level brings in the prize, previously-won or try-again panels. Their
		// OK buttons lead only back.
		Transform prize = Build.Panel("Panel_Prize", pm);
		menu.PrizeText = Build.Text("PrizeText", prize, "");
		Build.Button("Button_OK", prize, "OK", menu, "PointsOut");
		Transform won = Build.Panel("Panel_PreviouslyWon", pm);
		Build.Text("Text_PreviouslyWon", won, "CODE ALREADY USED", "CODE ALREADY USED");
		Build.Button("Button_OK", won, "OK", null, null, pm, "Panel_Points");
		Transform again = Build.Panel("Panel_TryAgain", pm);
		Build.Text("Text_TryAgain", again, "INVALID CODE", "INVALID CODE");
		Build.Button("Button_OK", again, "OK", null, null, pm, "Panel_Points");

		Transform options = Build.Panel("Panel_Options", pm);
		Build.OnIn(options, scripts, "UpdateOptions");
		// Sliders and toggles made through Build.Control send their method on the control itself,
		// with no panel change.
		menu.TiltSlider = Build.Control<UISlider>("TiltSlider", options, menu, "AdjustTilt");
		menu.SoundSlider = Build.Control<UISlider>("SoundSlider", options, menu, "AdjustSound");
		menu.PushNotesButton = Build.Control<UIStateToggleBtn>("PushNotesButton", options, menu, "PushNotesToggle");
		menu.FacebookButton = Build.Control<UIStateToggleBtn>("FacebookButton", options, menu, "FacebookToggle");
		Build.Button("Button_Language", options, "LANGUAGE", menu, "LanguageIn", pm, "Panel_Language");
		// Given no label key, so the only SpriteText under this button is Text_Locale, added just
		// below. Program's Label then reads the button's label from that text.
		menu.Button_Locale = Build.Button("Button_Locale", options, null, menu, "SelectLocaleIn", pm, "Panel_Locale").gameObject;
		menu.Text_Locale = Build.Text("Text_Locale", menu.Button_Locale.transform, "");
		Build.Button("Button_Credits", options, "CREDITS", menu, "CreditsIn", pm, "Panel_Credits");
		Build.Button("Button_Back", options, "BACK", menu, "OptionsOut", pm, "Panel_Main");

		Transform language = Build.Panel("Panel_Language", pm);
		// Each language's name serves as the button's name suffix and as the method it sends.
		foreach (string name in languages) Build.Button("Button_" + name, language, name.ToUpper(), menu, name);
		menu.Flag = Build.Obj("Flag", language, typeof(MeshRenderer)).renderer;
		menu.CountryFlag = new Texture2D[flags.Length];
		// Texture names follow flags, so index 3 gives Flag_DE.
		for (int i = 0; i < flags.Length; i++) menu.CountryFlag[i] = Build.Texture("Flag_" + flags[i]);
		Build.Button("Button_Back", language, "BACK", null, null, pm, "Panel_Options");

		Transform locale = Build.Panel("Panel_Locale", pm);
		// The expression inserts a space wherever a lower-case letter meets a capital:
		// CzechRepublic becomes Czech Republic and SouthKorea becomes South Korea, while UAE stays
		// as it is. Unlike the other buttons here, these labels are not upper-cased.
		foreach (string name in countries) Build.Button("Button_" + name, locale, System.Text.RegularExpressions.Regex.Replace(name, "(?<=[a-z])(?=[A-Z])", " "), menu, name);
		Build.Button("Button_Back", locale, "BACK", menu, "SelectLocaleOut", pm, "Panel_Options");

		Transform credits = Build.Panel("Panel_Credits", pm);
		menu.CreditsScroll = Build.Add<UIScrollList>("CreditsScroll", credits);
		Build.Button("Button_Back", credits, "BACK", menu, "CreditsOut", pm, "Panel_Options");

		// Leaderboards: a button a track (LeaderboardHelper under it), the scores of the one picked.
		Transform leaderboards = Build.Panel("Panel_Leaderboards", pm);
		Build.OnIn(leaderboards, scripts, "SetUpLeaderboards");	// the user's uploaded tracks are listed when it comes in
		menu.LeaderboardTitle = Build.Text("LeaderboardTitle", leaderboards, "");
		// One list holds every board (LeaderboardHelper finds it by name and re-enables its boards when one is tapped): the built-in tracks', then
		// those made on the device and the user's uploaded ones.
		menu.LeaderboardList = menu.LeaderScrollList = helper.LeaderScrollList = Build.Add<UIScrollList>("LeaderboardList", leaderboards);
		// Template for the built-in tracks' boards. A LeaderboardHelper sits on a child object,
		// not on the item itself.
		GameObject trackItem = Build.Obj("LeaderboardItem", prefabs, typeof(UIListItemContainer), typeof(UIButton));
		Build.Obj("LeaderboardHelper", trackItem.transform, typeof(LeaderboardHelper));
		for (int i = 0; i < trackNames.Length; i++)
		{
			// The new item takes the track's shown name as its text. Program's press with an
			// argument matches on that text.
			Component item = (Component)menu.LeaderboardList.CreateItem(trackItem, trackNames[i]);
			// Passing true includes inactive children, so the helper is found whatever state the
			// new item is in.
			LeaderboardHelper lh = (LeaderboardHelper)item.GetComponentsInChildren(typeof(LeaderboardHelper), true)[0];
			// IDs run "1" to "5" in the order of the tracks array.
			lh.TrackID = (i + 1).ToString();
			lh.TrackName = trackNames[i];
			UIButton b = (UIButton)item.GetComponent(typeof(UIButton));
			// Each item's button targets its own helper and not MainMenu, so GetScoresReady runs
			// with that track's ID and name.
			b.scriptWithMethodToInvoke = lh;
			b.methodToInvoke = "GetScoresReady";
			// Renamed from the template's name, so Leaderboard_Italy and Leaderboard_Monaco can be
			// told apart.
			item.gameObject.name = "Leaderboard_" + tracks[i];
		}
		menu.ScoreScrollList = Build.Add<UIScrollList>("ScoreScrollList", leaderboards);
		// The same ScrollPosition component goes on the track, leaderboard and score lists alike.
		foreach (UIScrollList list in new[] { menu.TrackScrollList, menu.LeaderScrollList, menu.ScoreScrollList }) list.gameObject.AddComponent<ScrollPosition>();	// back to the top when shown
		Build.Button("Button_Back", leaderboards, "BACK", menu, "LeaderBoardsOut", pm, "Panel_Main");

		Transform competition = Build.Panel("Panel_Competition", pm);
		menu.CompetitionDetailsHeadline = Build.CompetitionText("CompetitionDetailsHeadline", competition, "Competition_CompetitionDetailsHeadline_IOS");
		menu.CompetitionDetailsBody = Build.CompetitionText("CompetitionDetailsBody", competition, "Competition_CompetitionDetailsBody_IOS");
		// UIBtnWWW is added bare, with no script or method set here.
		menu.CompetitionRules = Build.Add<UIBtnWWW>("CompetitionRules", competition);
		Build.Button("Button_GoToCompetition", competition, "RACE", menu, "GoToCompetition");
		Build.Button("Button_Back", competition, "BACK", menu, "CompetitionOut", pm, "Panel_Main");

		// A user's uploaded tracks: a tap chooses one (the host's press gives it the track's name).
		Transform userTracks = Build.Panel("Panel_UserCircuit", pm);
		menu.CircuitScrollList = Build.Add<UIScrollList>("CircuitScrollList", userTracks);
		// Template for a user's uploaded tracks. A press brings in Panel_Mode, then sends
		// SelectUser to MainMenu.
		web.CircuitListItem = Build.Button("CircuitListItem", prefabs, null, menu, "SelectUser", pm, "Panel_Mode").gameObject;
		web.CircuitListItem.AddComponent<UIListItemContainer>();
		Build.Text("Label", web.CircuitListItem.transform, "");
		Build.Button("Button_Back", userTracks, "BACK", null, null, pm, "Panel_Race");
		Transform logIn = Build.Panel("Panel_LogIn", pm);
		Build.Text("Text_LogIn", logIn, "LOG IN WITH FACEBOOK", "LOG IN WITH FACEBOOK");
		Build.Button("Button_LogIn", logIn, "LOG IN", menu, "FacebookOn");
		Build.Button("Button_Back", logIn, "BACK", menu, "RaceOut", pm, "Panel_Main");	// back in the garage, as the race panel's BACK

		// The clip lengths are 0.2 s for the button sound and 60 s for the ambient sound.
		menu.ButtonSound = Sound("ButtonSound", 0.2f);
		menu.AmbientSound = Sound("AmbientSound", 60);
		// A track in the leaderboard list (made on the device, or the user's uploaded one): a tap shows its scores.
		helper.LeaderListItem = menu.LeaderListItem = Build.Obj("LeaderListItem", prefabs, typeof(UIListItemContainer), typeof(UIButton));
		UIButton board = (UIButton)menu.LeaderListItem.GetComponent(typeof(UIButton));
		board.scriptWithMethodToInvoke = Build.Add<LeaderboardHelper>("LeaderboardHelper", board.transform);
		board.methodToInvoke = "GetScoresReady";
		menu.ScoreListItem = Build.Obj("ScoreListItem", prefabs, typeof(UIListItemContainer));
		// Given no field names, this covers every public object field of MainMenu that is still
		// unset. The fields assigned above keep their objects, and the new placeholders hang under
		// the inactive Prefabs.
		Build.Fill(menu, prefabs);
	}

	/// <summary>
	/// Returns an object whose AudioSource has a named clip of the given length. SoundVolume gets a
	/// reference to that same source.
	/// </summary>
	static GameObject Sound(string name, float length)
	{
		GameObject go = new GameObject(name, typeof(AudioSource));
		go.audio.clip = new AudioClip { name = name, length = length };
		go.AddComponent<SoundVolume>().AudioComp = go.audio;
		return go;
	}
}
