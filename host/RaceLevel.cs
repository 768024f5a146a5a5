using UnityEngine;

// A race level (the five built-in tracks and User, a user's track; only the track data differs): Global, the GameDirector with the
// Bridge and GeneratePlot, the path, pickups and props generators with placeholder prefabs (art is blank), and the props' data;
// GameGUI, the player's car with its input and the camera following it, three ghosts with their recordings, and the boost markers.
public static class RaceLevel
{
	const int propLayer = 12;	// the props' clearances, which keep other props away while they are placed

	public static void Make()
	{
		Build.Global();
		Transform prefabs = Build.Obj("Prefabs", null).transform;
		prefabs.gameObject.SetActive(false);
		GameObject go = new GameObject("GameDirector", typeof(Bridge), typeof(GeneratePlot));
		GameDirector director = go.AddComponent<GameDirector>();
		director.bridge = (Bridge)go.GetComponent(typeof(Bridge));
		director.bridge.inTrackLength = 2000;
		director.path = Build.Add<GeneratePath>("Track", null);
		director.path.betweenNodeCount = 24;	// even, so that the road's strips of half as many points each cover the whole loop
		Build.Fill(director.path, prefabs);	// the asphalt and dirt materials, the barrier

		director.pickups = Build.Add<GeneratePickups>("Pickups", null);
		director.pickups.prefabPickup = Build.Add<Pickup>("Pickup", prefabs);
		director.pickups.prefabPickup.visual = Build.Obj("Visual", director.pickups.prefabPickup.transform, typeof(MeshRenderer));
		director.pickups.prefabPickup.gameObject.AddComponent<SphereCollider>().isTrigger = true;

		GenerateProps props = director.props = Build.Add<GenerateProps>("Props", null);
		props.layerProps = props.layerFill = 1 << propLayer;
		props.layerTrack = 1 << Layers.Track;
		props.checkpoint = Prop("Checkpoint", prefabs, 4);
		props.mountains = new[] { Prop("Mountain", prefabs, 40), Prop("Hill", prefabs, 25) };
		props.fills = new[] {
			new DataPropFill { prop = Prop("Tree", prefabs, 3), randomRotate = true, minScale = 0.8f, maxScale = 1.3f },
			new DataPropFill { prop = Prop("Rock", prefabs, 2), randomRotate = true } };
		props.passes = new[] {
			new DataPropPass { name = "Tyres", props = new[] { Prop("Tyres", prefabs, 1) }, interval = 3, minAngle = 1, maxAngle = 20, chanceOn = 0.6f, chanceOff = 0.2f, turn = PropTurnPosition.Outside } };

		GameGUI gui = director.gui = Gui(prefabs);
		Car car = director.playerCar = Build.Add<Car>("Car", null);
		car.racer = car.gameObject.AddComponent<RaceTracker>();
		car.pickups = car.gameObject.AddComponent<PickupController>();
		Rigidbody body = car.gameObject.AddComponent<Rigidbody>();
		body.isKinematic = true;
		car.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 1, 4);
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			InputPhone phone = car.gameObject.AddComponent<InputPhone>();
			phone.GasPedal = gui.GasPedalButton;
			phone.BreakPedal = gui.BrakePedalButton;
		}
		else director.playerInput = car.gameObject.AddComponent<InputKeyboard>();
		GameObject camera = new GameObject("Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		camera.AddComponent<SmoothFollow>().target = car.transform;

		director.ghosts = new AI_Car[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject ghost = Build.Obj("Ghost" + (i + 1), null);
			ghost.SetActive(false);
			AI_Car ai = director.ghosts[i] = ghost.AddComponent<AI_Car>();
			ai.file = new TextAsset(string.Join("\n", Build.Lines("Ghost" + (i + 1) + ".txt")));
			ai.car = Build.Obj("Car", ghost.transform, typeof(MeshRenderer)).transform;
			ai.shadow = Build.Obj("Shadow", ghost.transform);
			ai.tires = new Transform[0];
			ghost.SetActive(true);
		}
		BoostMarker boost = Build.Add<BoostMarker>("BoostMarker", prefabs);
		boost.visual = Build.Obj("Visual", boost.transform, typeof(MeshRenderer)).renderer;
		BoxCollider pad = boost.gameObject.AddComponent<BoxCollider>();
		pad.isTrigger = true;
		pad.size = new Vector3(10, 2, 3);
		boost.gameObject.layer = Layers.Boost;
		Build.Add<BoostMarkers>("BoostMarkers", null).prefab = boost;
	}

	// GameGUI on its object with WebCalls (the competition's entry) and the race's SoundPlayer; its groups, texts and buttons.
	static GameGUI Gui(Transform prefabs)
	{
		GameObject go = Build.Obj("GameGUI", null);
		go.SetActive(false);
		GameGUI gui = go.AddComponent<GameGUI>();
		go.AddComponent<WebCalls>();
		go.AddComponent<SoundPlayer>().sounds = new SoundEvent[0];
		Transform t = go.transform;
		Build.Fill(gui, t, "groupTime", "groupRank", "groupIntro", "groupDash", "groupResults", "groupPause", "groupResume", "groupStartText",
			"groupResultButtons", "groupEnterCode", "groupCodeConfirmation", "Controls", "CompetitionBG", "NormalBG", "blackout", "messagePosition");
		Build.Fill(gui, gui.groupStartText.transform, "textCourse", "textMode", "textLapsStart", "textPassAndPlayPlayer");
		// The competition's texts show the competition's fields each time they are shown (GameGUI clears the pre-race ones outside a competition).
		gui.Competition_PreRaceHeadline = Build.CompetitionText("Competition_PreRaceHeadline", gui.groupStartText.transform, "Competition_PreRaceHeadline_IOS");
		gui.Competition_PreRaceBody = Build.CompetitionText("Competition_PreRaceBody", gui.groupStartText.transform, "Competition_PreRaceBody_IOS");
		gui.Competition_Badge = Build.Obj("Competition_Badge", gui.groupStartText.transform, typeof(MeshRenderer), typeof(CompetitionInfo));
		Build.Fill(gui, gui.groupIntro.transform, "textCountdown");
		Build.Fill(gui, gui.groupTime.transform, "textTimer", "textLapBest");
		gui.textLaps = new SpriteText[MainMenu.Laps + 1];
		for (int i = 0; i < gui.textLaps.Length; i++) gui.textLaps[i] = Build.Text("textLaps" + i, gui.groupTime.transform, "");
		Build.Add<Dashboard>("Dashboard", gui.groupDash.transform).speedometer = Build.Text("speedometer", gui.groupDash.transform, "0");
		gui.textRanking = new TextMesh[4];
		for (int i = 0; i < 4; i++) gui.textRanking[i] = (TextMesh)Build.Obj("textRanking" + i, gui.groupRank.transform, typeof(MeshRenderer), typeof(TextMesh)).GetComponent(typeof(TextMesh));
		Build.Fill(gui, gui.groupRank.transform, "textDelta");
		gui.textRateTrack = Build.Text("textRateTrack", gui.groupResults.transform, "RATE THIS TRACK");
		Build.Fill(gui, gui.groupResults.transform, "textPlace", "textPlaceBig", "textResultsTrackName", "textResultsCreatorName", "textResultsTime", "textResultsBestTime",
			"textResultsPoints", "textTotalPoints", "sliderRate", "textQualifyTimeResults", "textBestTimeResults", "Competition_BadgeResults", "Competition_PostRaceName");
		// Submit and share with the results, so that ShowResults' hiding them holds when the other buttons come in later.
		Transform buttons = gui.groupResultButtons.transform;
		gui.submitButton = Button("Submit", gui.groupResults.transform, "SUBMIT", gui, "Submit");
		gui.retryButton = Button("Retry", buttons, "RETRY", gui, "Retry");
		gui.shareButton = Button("Share", gui.groupResults.transform, "SHARE", gui, "PostToFacebook");
		Button("Garage", buttons, "GARAGE", gui, "Garage");
		PauseMenu pause = Build.Add<PauseMenu>("PauseMenu", gui.groupPause.transform);
		Button("Resume", pause.transform, "RESUME", pause, "OnButtonResume");
		Button("Quit", pause.transform, "QUIT", pause, "OnButtonQuit");
		Build.Fill(gui, gui.groupResume.transform, "textCountdownResume");
		gui.pauseButton = Button("PauseButton", t, "PAUSE", null, "Pause").gameObject;
		gui.pauseButton.GetComponent<UIButton>().scriptWithMethodToInvoke = gui.pauseButton.AddComponent<PauseButton>();
		Build.Fill(gui, gui.groupEnterCode.transform, "CodeTextField");
		gui.Competition_CodeEntryHeadline = Build.CompetitionText("Competition_CodeEntryHeadline", gui.groupEnterCode.transform, "Competition_CodeEntryScreenHeadline_IOS");
		gui.Competition_CodeEntryBody = Build.CompetitionText("Competition_CodeEntryBody", gui.groupEnterCode.transform, "Competition_CodeEntryScreenBody_IOS");
		Button("TryCode", gui.groupEnterCode.transform, "OK", gui, "TryCode");
		Button("CodeEnterBack", gui.groupEnterCode.transform, "BACK", gui, "CodeEnterBack");
		Build.Fill(gui, gui.groupCodeConfirmation.transform, "Competition_ConfirmationHeadline", "Competition_ConfirmationBody");
		gui.Competition_ConfirmationURL_Button = Button("ConfirmationURL", gui.groupCodeConfirmation.transform, "OK", gui, "ConfirmationURL").gameObject;
		Button("CodeConfirmBack", gui.groupCodeConfirmation.transform, "BACK", gui, "CodeConfirmBack");
		gui.GasPedalButton = Build.Button("GasPedal", gui.Controls.transform, null, null, null);
		gui.GasPedal = gui.GasPedalButton.gameObject.AddComponent<PulseColorButton>();
		gui.BrakePedalButton = Build.Button("BrakePedal", gui.Controls.transform, null, null, null);
		gui.BrakePedal = gui.BrakePedalButton.gameObject.AddComponent<PulseColorButton>();
		gui.GasPedal.enabled = gui.BrakePedal.enabled = false;
		// The lap's message, which TextMessage fades and removes.
		gui.prefabText = Build.Text("Message", prefabs, "");
		TextMessage message = gui.prefabText.gameObject.AddComponent<TextMessage>();
		message.Text1 = gui.prefabText;
		message.Text2 = Build.Text("LapComplete", gui.prefabText.transform, "");
		Build.Fill(gui, t);	// the fonts' materials, the audio and its clips
		go.SetActive(true);
		return gui;
	}

	// A button of the race's GUI, its label as the code sets it (not localized again).
	static UIButton Button(string name, Transform parent, string label, MonoBehaviour script, string method)
	{
		UIButton b = Build.Button(name, parent, null, script, method);
		Build.Text("Label", b.transform, label);
		return b;
	}

	// A prop with its clearance, a sphere of its radius on the props' layer.
	static TrackProp Prop(string name, Transform prefabs, float radius)
	{
		TrackProp prop = Build.Add<TrackProp>(name, prefabs);
		prop.radius = radius;
		SphereCollider clearance = Build.Add<SphereCollider>("Clearance", prop.transform);
		clearance.radius = radius;
		clearance.gameObject.layer = propLayer;
		prop.clearance = clearance;
		return prop;
	}
}

// The level's boost markers, laid on the track once it is built, across the road at a third and at two thirds of the lap.
public class BoostMarkers : MonoBehaviour
{
	public BoostMarker prefab;

	public void Start()
	{
		foreach (float at in new[] { 1 / 3f, 2 / 3f })
		{
			float d = at * GameDirector.use.trackLength;
			Instantiate(prefab, GameDirector.use.OnTrack(d, 0), Quaternion.LookRotation(GameDirector.use.PointAt(d).tangent));
		}
	}
}
