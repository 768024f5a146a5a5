/*
 * Checks the sound player's limits and volume, the menu widgets' timed behaviour, every image
 * button kind and the merging of skinned meshes. Each test steps a simulated player loop by frames
 * or by seconds. Each test resets that loop first. Where saved settings matter, it also points the
 * persistent data path at a new temporary directory, so values saved by earlier tests are not
 * read. Asserts read results back through object lookups, PlayerPrefs and a captured console log.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class SoundAndWidgetTests
{
	// The clips playing now, by name, in order.
	static string Playing()
	{ return string.Join(" ", Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name).OrderBy(n => n)); }
	/// <summary>
	/// Each event gets one clip named after the event and one second long, so Playing() reports
	/// event names and timings can be counted in whole clips.
	/// </summary>
	static SoundEvent Event(string name, int limit, float overlap = 0) { return new SoundEvent { name = name, simultaneousLimit = limit, minimumOverlap = overlap, clips = new[] { new AudioClip { name = name, length = 1 } } }; }

	[Fact]
	public void SoundPlayerRefusesSoundsPastTheirLimitsStopsAllWhenTheRaceEndsAndTheMenuSetsTheVolume()
	{
		PlayerLoop.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Global global = new GameObject("Global").AddComponent<Global>();
		GameObject go = new GameObject("Sounds");
		// The player's cap and events are set while the object is inactive, and the object is
		// activated afterwards so the component starts with them in place.
		go.SetActive(false);
		SoundPlayer player = go.AddComponent<SoundPlayer>();
		player.maxSoundsPlaying = 3;
		// Worked limits: crash allows one at a time; beep allows three, but a new one only 0.5 s
		// after the last (half its one-second clip); engine has limit 0 yet still plays once the
		// overall cap allows.
		player.sounds = new[] { Event("crash", 1), Event("beep", 3, 0.5f), Event("engine", 0) };
		go.SetActive(true);
		PlayerLoop.Frame();
		Assert.Equal((1f, 1f), (global.volumeSound, global.volumeMusic));	// none saved yet
		// Only the first crash and first beep start: the second crash exceeds crash's limit of 1,
		// the second beep comes before 0.5 s has passed, and horn is no event.
		foreach (string name in new[] { "crash", "crash", "beep", "beep", "horn" }) player.Play(name);
		Assert.Equal("beep crash", Playing());	// one crash at a time, no second beep within half a beep, no horn event
		// At 0.6 s the next beep is past the 0.5 s overlap and makes three sounds, filling
		// maxSoundsPlaying of 3.
		PlayerLoop.Seconds(0.6f);
		player.Play("beep");
		player.Play("engine");	// refused: three are playing
		Assert.Equal("beep beep crash", Playing());
		// Elapsed time is now 1.1 s, past the length of the first crash and beep, so only the beep
		// from 0.6 s remains and the engine fits under the cap.
		PlayerLoop.Seconds(0.5f);	// the first two have ended
		player.Play("engine");
		Assert.Equal("beep engine", Playing());
		new MessageStopAllSounds();
		PlayerLoop.Frame();
		Assert.Equal("", Playing());
		player.Play("crash", Vector3.one);	// at a place: a helper object there while it plays
		PlayerLoop.Seconds(1.1f);
		Assert.Null(GameObject.Find("SoundPlayer PlayeOneShot Position"));
		global.muteSound = true;
		player.Play("crash");
		Assert.Equal("", Playing());

		// SoundVolume on the menu's sounds: the saved volume at the start, the Options slider's after a move.
		Program.RegisterLevels();
		MainMenu menu = Menu.Load();
		Assert.Equal(0.7f, menu.AmbientSound.audio.volume);
		menu.SoundSlider.Slide(0.3f);
		// After the slider moves, one frame passes before both menu sounds carry 0.3.
		PlayerLoop.Frame();
		Assert.Equal(0.3f, menu.AmbientSound.audio.volume);
		Assert.Equal(0.3f, menu.ButtonSound.audio.volume);
	}

	[Fact]
	public void MenuWidgetsDoTheirJobsOverFrames()
	{
		PlayerLoop.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		TextWriter was = Console.Out, log = new StringWriter();
		Console.SetOut(log);
		// These statics are set before the panel activates; with one car, Next is hidden.
		MainMenu.HasMoreThanOneCar = false;
		MainMenu.CompetitionActive = MainMenu.FPS = true;
		MainMenu.DataBaseTrackID = MainMenu.CompetitionTrackID + 1;
		// BackButton names the level Back loads, and MusicStartTime starts nonzero so its reset to
		// 0 can be seen.
		PlayerPrefs.SetString("BackButton", "Garage");
		PlayerPrefs.SetInt("MusicStartTime", 5);
		Application.RegisterLevel("Garage", () => new GameObject("Garage"));
		GameObject cam = new GameObject("Main Camera", typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = -Vector3.forward;
		Transform p = new GameObject("Panel").transform;
		// Every widget is built under the inactive panel and activated together, so their timers
		// start on the same frame.
		p.gameObject.SetActive(false);
		UIButton race = Build.Add<UIButton>("Race", p);
		race.gameObject.AddComponent<GUI_VertexColor>();
		race.controlState = UIButton.CONTROL_STATE.ACTIVE;
		GameObject next = Build.Obj("Next", p, typeof(CarSelectButton));
		CompetitionMode track = Build.Obj("TrackIcon", p, typeof(MeshRenderer), typeof(CompetitionMode)).GetComponent<CompetitionMode>();
		track.TrackSelect = true;
		track.TrackNumber = MainMenu.CompetitionTrackID;
		Build.Obj("ModeIcon", p, typeof(MeshRenderer), typeof(CompetitionMode)).GetComponent<CompetitionMode>().ModeSelect = true;
		Build.Obj("Tap", track.transform, typeof(BoxCollider), typeof(ButtonMessage)).GetComponent<ButtonMessage>().message = "CompetitionIconOff";
		Messager messager = p.gameObject.AddComponent<Messager>();
		messager.GameObjectWithScript = track.gameObject;
		messager.MethodToInvoke = "CompetitionOn";
		// Messager calls CompetitionOn on the track icon one second after the panel comes in,
		// which is why the icon shows again at 1.1 s after the click hid it.
		messager.Delay = 1;
		Build.Obj("List", p, typeof(UIScrollList), typeof(ScrollPosition)).GetComponent<ScrollPosition>().DefaultPosition = 0.5f;
		SpriteText label = Build.Text("Label", p, "", "POINTS");
		label.GetComponent<LocalizeSpriteText>().Extra = ":";
		TextMessage lap = Build.Add<TextMessage>("Lap", p);
		lap.Text1 = Build.Text("Text1", lap.transform, "LAP 2");
		lap.Text2 = Build.Text("Text2", lap.transform, "1:02.3");
		FrameRate fps = Build.Add<FrameRate>("FPS", p);
		fps.Display = fps.gameObject.AddComponent<TextMesh>();
		Build.Obj("Flag", p, typeof(Animation), typeof(AnimationForcePlay));
		NavButton back = Build.Obj("Back", p, typeof(AudioSource), typeof(NavButton)).GetComponent<NavButton>();
		back.buttonName = "BACK";
		back.UseBackPref = back.RestartMusic = true;

		p.gameObject.SetActive(true);
		PlayerLoop.Frame();
		Assert.Equal(Color.green, race.Color);
		Assert.False(next.active);
		Assert.Equal(0.5f, p.Find("List").GetComponent<UIScrollList>().ScrollPosition);
		Assert.Equal(Language.Get("POINTS") + ":", label.Text);
		Assert.Contains("Play animation Flag", log.ToString());
		Assert.False(track.renderer.enabled);	// until the competition is checked
		PlayerLoop.Seconds(0.6f);
		Assert.True(track.renderer.enabled);
		Assert.False(p.Find("ModeIcon").renderer.enabled);	// not the competition's track
		Assert.Equal("50.00", fps.Display.text);
		Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		// Holding button 0 at screen centre for a frame hides the track icon, which matches the
		// Tap's CompetitionIconOff message.
		Input.SetMouseButton(0, true);
		PlayerLoop.Frame();
		Assert.False(track.renderer.enabled);
		PlayerLoop.Seconds(0.5f);	// a second after the panel came in
		Assert.True(track.renderer.enabled);
		// At 2.6 s the lap text object still exists; by 3.1 s it has been destroyed.
		PlayerLoop.Seconds(2);
		Assert.True(lap);
		PlayerLoop.Seconds(0.5f);
		Assert.False(lap);
		// With UseBackPref and RestartMusic, pressing BACK loads the level named in BackButton
		// within 0.3 s and resets MusicStartTime to 0.
		GUI.pressed = "BACK";
		PlayerLoop.Seconds(0.3f);
		Assert.Equal(0, PlayerPrefs.GetInt("MusicStartTime"));
		Assert.NotNull(GameObject.Find("Garage"));
		new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
		NavButton nav = new GameObject("Nav", typeof(AudioSource), typeof(NavButton)).GetComponent<NavButton>();
		// Without UseBackPref this button loads its own levelToLoad, and the button object is gone
		// afterwards.
		nav.buttonName = "NEXT"; nav.levelToLoad = "Garage";	// no back pref: its own level
		GUI.pressed = "NEXT";
		PlayerLoop.Seconds(0.3f);
		Assert.False(nav);
		Console.SetOut(was);
	}

	[Fact]
	public void EachImageButtonKindDoesItsWork()
	{
		PlayerLoop.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		TextWriter was = Console.Out, log = new StringWriter();
		Console.SetOut(log);
		PlayerPrefs.SetFloat("ThumbstickMovement", 0.45f);
		PlayerPrefs.SetFloat("MusicVolume", 0.1f);
		PlayerPrefs.SetInt("Laser", 1);
		Application.RegisterLevel("Next", () => new GameObject("Next"));
		Camera gui = new GameObject("GUI Camera", typeof(Camera)).camera;
		GameObject main = new GameObject("Main Camera", typeof(Camera), typeof(AudioSource)), indicator = new GameObject("Indicator");
		main.tag = "MainCamera";
		TextMesh submit = new GameObject("Text_SUBMIT", typeof(TextMesh), typeof(Animation)).GetComponent<TextMesh>();
		Texture2D on = new Texture2D(1, 1);
		// A button of that kind, pressed on its first frame, then left to finish while the next is pressed.
		ImageButton Press(string kind, int side = 1)
		{
			GameObject go = new GameObject(kind, typeof(MeshRenderer), typeof(AudioSource));
			go.SetActive(false);
			go.audio.clip = new AudioClip { name = kind, length = 1 };
			ImageButton b = go.AddComponent<ImageButton>();
			b.IsLevelLoadButton = false;
			// The kind string is looked up as a field of ImageButton by reflection, so it must
			// match the field name exactly, case included; an unknown name makes GetField return
			// null and SetValue throw.
			typeof(ImageButton).GetField(kind).SetValue(b, true);
			b.GUIcamera = gui;
			b.OnTexture = on;
			b.VolumeAdjustSide = side;
			b.URL = "http://example.com";
			b.WeaponName = "Laser";
			b.LevelToLoad = "Next";
			b.MusicManager = b.ThumbstickButtonManager = b.WeaponIndicator = indicator;
			go.SetActive(true);
			GUI.pressed = "";
			PlayerLoop.Frame();
			// Disabled after its one frame, so frames stepped later for other buttons do not run
			// it again.
			b.enabled = false;
			return b;
		}
		// Every kind here has its clip playing right after its press, except isExit.
		foreach (string kind in new[] { "IsTutorialButton", "IsOpenFeint", "isLeaderBoards", "IsLinkButton", "IsThumbstickButton", "isCameraDistance", "isHighScore", "isExit" })
			Assert.Equal(kind != "isExit", Press(kind).audio.isPlaying);
		// These toggle buttons show OnTexture on their material after the press.
		foreach (string kind in new[] { "IsButtonsVisibleButton", "isFogButton", "isButtonControls" }) Assert.Same(on, Press(kind).renderer.material.mainTexture);
		Press("IsMusicVolumeButton", -1);
		Press("IsWeaponButton", 2);
		Assert.Contains("Application.OpenURL(http://example.com)", log.ToString());
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("ThumbstickMovement"));
		Assert.Equal(0.9f, PlayerPrefs.GetFloat("CameraDistance"));
		Assert.Equal("DONE", submit.text);
		Assert.Contains("Application.Quit()", log.ToString());
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("ButtonVisible"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("FogOn"));
		Assert.Equal(1, PlayerPrefs.GetInt("JoystickControls"));
		Assert.Equal(0f, main.audio.volume);
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentGun"));
		Assert.Equal(-40f, indicator.transform.position.z);
		Press("IsLevelLoadButton");
		PlayerLoop.Seconds(0.3f);
		Assert.NotNull(GameObject.Find("Next"));
		Console.SetOut(was);
	}

	[Fact]
	public void CombineSkinnedMeshesMergesTheChildrenIntoTheFirst()
	{
		PlayerLoop.Reset();
		GameObject car = new GameObject("Car");
		car.SetActive(false);
		for (int i = 0; i < 3; i++)	// parts of 1, 2 and 3 bones, one triangle each, every vertex on the part's first bone
		{
			SkinnedMeshRenderer r = Build.Obj("Part" + i, car.transform, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
			r.bones = Enumerable.Range(0, i + 1).Select(b => new GameObject("Bone").transform).ToArray();
			r.sharedMesh = new Mesh { vertices = new[] { new Vector3(i, 0, 0), Vector3.up, Vector3.forward }, triangles = new[] { 0, 1, 2 },
				boneWeights = new BoneWeight[3], bindposes = Enumerable.Repeat(Matrix4x4.TRS(Vector3.one * i, Quaternion.identity, Vector3.one), i + 1).ToArray() };
		}
		car.AddComponent<CombineSkinnedMeshes>();
		car.SetActive(true);
		car.transform.position = Vector3.right * 10;	// the added parts' bind poses take the root's place
		PlayerLoop.Frame();
		// Only the first part remains as a child after the merge.
		Assert.Equal(1, car.transform.childCount);
		SkinnedMeshRenderer first = car.transform.GetChild(0).GetComponent<SkinnedMeshRenderer>();
		Mesh m = first.sharedMesh;
		// Vertices are appended part after part, so x reads 0,0,0 then 1,0,0 then 2,0,0, and each
		// part's triangle is shifted by 3, giving 0 to 8.
		Assert.Equal(new[] { 0f, 0, 0, 1, 0, 0, 2, 0, 0 }, m.vertices.Select(v => v.x));
		Assert.Equal(Enumerable.Range(0, 9), m.triangles);
		// Bone indices are offset by the bones of the earlier parts: 0 for part 0, 1 for part 1
		// and 1 + 2 = 3 for part 2, 6 bones in all.
		Assert.Equal(new[] { 0, 0, 0, 1, 1, 1, 3, 3, 3 }, m.boneWeights.Select(w => w.boneIndex0));
		// Part 0's one bind pose keeps translation x 0. Part 1's two poses add 1 to the root's 10
		// for 11. Part 2's three poses give 2 + 10 = 12.
		Assert.Equal(new[] { 0f, 11, 11, 12, 12, 12 }, m.bindposes.Select(b => b[0, 3]));
		Assert.Equal(6, first.bones.Length);
		Assert.Equal(SkinQuality.Bone2, first.quality);
	}
}
