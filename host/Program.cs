/*
 * Runs the game's code headless from text commands. Main fakes the device's settings, registers
 * every level builder and loads the garage. Each line read from standard input goes to Do, which
 * acts on the first word. Most commands then run a settle period of frames, report any typed text
 * or button press that no GUI took up, and print the screen through Show. The game's Console
 * output is held in a log that Show prints and clears, while screen keeps the real standard
 * output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

// The engine host's part: sets the player's settings, registers the level builders, loads UI_MainMenu, then reads what the
// player does as lines from standard input, runs frames between them and prints the screen after each line.
public static class Program
{
	/// <summary>
	/// Printed for an unknown command, and also when a line's arguments fail to parse.
	/// </summary>
	const string help = @"lines:
  press <button> [argument]   tap an EZ GUI button (by its name, its method or its label); with an argument, the one of the
                              list item with that text (e.g. press SelectUser My_Track), and its method gets it;
                              else press the GUI button with that text (e.g. press Log In)
  type <field> <text>         type into a text field (EZ GUI, or a GUI one by its name, e.g. type Name racer)
  slide <slider> <value>      move a slider to a value from 0 to 1
  toggle <button>             tap a state toggle button
  tap <x> <y>                 tap the screen at a point (pixels from the lower left)
  down <x> <y> | move <x> <y> | up <x> <y>    drag on the screen (down with two points: two fingers)
  hold <key> | release <key>  a key (a KeyCode name) or a button
  axis <name> <value>         set an input axis
  tilt <x> <y> <z>            tilt the device (its acceleration)
  target <status> [<x> <y>]   the AR camera sees the image target: TRACKED, DETECTED or NOT_FOUND, at a point of the screen
  send [object] <method> [argument]    a message to the object (RunTimeScripts when none is named), as the online scripts
                              send one (e.g. WinningCode), or Global's flows (send Global FlowGame, FlowTitle, FlowLogin;
                              FlowSandbox goes to the log-in screen and presses its Sandbox Mode button)
  frames <n> | seconds <s>    run frames
  show                        print the screen";

	// The time each line takes before the screen is printed, as a player waits for the screen to settle.
	const float settle = 1;
	/// <summary>
	/// Captured before Console.SetOut in Main, so it still writes to the real standard output.
	/// </summary>
	static TextWriter screen = Console.Out;
	static StringWriter log = new StringWriter();

	public static void Main(string[] args)
	{
		// Set before anything is parsed, so numbers read and written use a dot as the decimal
		// mark.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// The data folder is given as "--data <dir>" in the first two arguments. Otherwise it is
		// racing-game under the local application data folder.
		string data = args.Length > 1 && args[0] == "--data" ? args[1]
			: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "racing-game");
		Application.platform = RuntimePlatform.IPhonePlayer;
		// DEVICE must name an iPhoneGeneration member. Enum.Parse throws outside the command
		// loop's catch, so the host stops before any level loads.
		iPhoneSettings.generation = Enum.Parse<iPhoneGeneration>(Environment.GetEnvironmentVariable("DEVICE") ?? "iPad3Gen");
		Screen.width = 1024;
		Screen.height = 768;
		Application.persistentDataPath = Path.Combine(data, "Documents");
		Application.dataPath = Path.Combine(data, "Game.app", "Data");	// as on the device: the app's documents are ../../Documents
		Directory.CreateDirectory(Application.persistentDataPath);
		Directory.CreateDirectory(Application.dataPath);
		// Done before the first load, since LoadNow can only load a registered name.
		RegisterLevels();
		// From here on, the game's Console writes go into log until Show prints them.
		Console.SetOut(log);

		PlayerLoop.LoadNow("UI_MainMenu");
		// Two seconds of frames let the garage settle before the first screen is printed.
		Seconds(2);
		Show();
		string line;
		// Runs until standard input ends. Each line is echoed first, so the output reads as a
		// transcript.
		while ((line = Console.In.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			screen.WriteLine("> " + line);
			// Only format, index and argument exceptions bring up the help text. Any other
			// exception leaves the loop and ends the host.
			try { Do(line.Trim()); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) { screen.WriteLine(help); }
		}
		Application.Quit();
	}

	public static void RegisterLevels()
	{
		Application.RegisterLevel("UI_MainMenu", MainMenuLevel.Make);
		Application.RegisterLevel("UI_Loading", LoadingLevel.Make);
		Application.RegisterLevel("Blank", () => { });	// the empty level Global.FlowGame passes through
		Application.RegisterLevel("Login", () => Build.Add<EvvivanLogin>("EvvivanLogin", null));	// the portal's log-in screen
		Application.RegisterLevel("TrackEditor", () => EditorLevel.Make(true));
		Application.RegisterLevel("TrackEditor_No_AR", () => EditorLevel.Make(false));
		// The race names are the spaced forms, plus User, and all of them share RaceLevel.Make.
		foreach (string race in new[] { "Monaco", "Italy", "Germany", "Valero Corner Store", "Circuit of The Americas", "User" }) Application.RegisterLevel(race, RaceLevel.Make);
	}

	/// <summary>
	/// Throws FormatException on bad text, which the command loop turns into the help text.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Do(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Takes the text after the second word with its inner spacing intact. For "type Name my
		// racer", IndexOf("Name", 4) is 5, so Substring(9).Trim() gives "my  racer". With fewer
		// than three words the result is null.
		string rest = w.Length > 2 ? line.Substring(line.IndexOf(w[1], w[0].Length) + w[1].Length).Trim() : null;
		switch (w[0])
		{
			case "press": Press(w[1], rest); break;
			// An EZ GUI field is tried first, quietly. Failing that, the text waits in GUI.typed
			// for an OnGUI field of that name, and is reported below if none takes it.
			case "type": if (!Find<UITextField>(w[1], f => f.Text = rest ?? "", true)) GUI.typed[w[1]] = rest ?? ""; break;
			case "slide": Find<UISlider>(w[1], s => s.Slide(Number(w[2]))); break;
			case "toggle": Find<UIStateToggleBtn>(w[1], t => t.ToggleState()); break;
			// Down for one frame, then up, so a single tap spans exactly one frame.
			case "tap": Mouse(w, true); PlayerLoop.Frame(); Mouse(w, false); break;
			case "down": Mouse(w, true); break;
			// Keeps whatever button state down set, runs one frame and prints, without the settle
			// that other commands get.
			case "move": Mouse(w, Input.GetMouseButton(0)); PlayerLoop.Frame(); Show(); return;
			case "up": Mouse(w, false); break;
			case "hold": case "release": Key(w[1], w[0] == "hold"); break;
			case "axis": Input.SetAxis(w[1], Number(w[2])); break;
			case "tilt": Input.acceleration = new Vector3(Number(w[1]), Number(w[2]), Number(w[3])); break;
			case "target":	// where the AR camera sees it: 7 units before it, under the screen's point
				Find<TrackableBehaviour>("ImageTarget", t => { t.seen = Enum.Parse<TrackableBehaviour.Status>(w[1], true); if (w.Length > 3) t.seenAt = QCARManager.Instance.ARCamera.ScreenToWorldPoint(new Vector3(Number(w[2]), Number(w[3]), 7)); });
				break;
			case "send":
				// FlowSandbox may appear anywhere after the first word. It goes through the log-in
				// screen, and GUI.pressed makes that screen's Sandbox Mode button the next press.
				if (Array.IndexOf(w, "FlowSandbox") > 0) { Global.use.FlowLogin(false); GUI.pressed = "Sandbox Mode"; break; }	// only through the log-in screen's button, which asks for access
				// Three or more words with an existing object: the second word is the object. In
				// "send WinningCode 5" no object is called WinningCode, so the else branch sends
				// WinningCode with "5" to RunTimeScripts.
				GameObject to = w.Length > 2 ? GameObject.Find(w[1]) : null;
				if (to) Send(to, w[2], w.Length > 3 ? string.Join(" ", w, 3, w.Length - 3) : null);
				else Find<MainMenu>("RunTimeScripts", m => Send(m.gameObject, w[1], rest));
				break;
			case "frames": Frames(int.Parse(w[1])); Show(); return;
			case "seconds": Seconds(Number(w[1])); Show(); return;
			case "show": Show(); return;
			default: screen.WriteLine(help); return;
		}
		// Every command that did not return above waits out the settle time before the report.
		Seconds(settle);
		foreach (string field in GUI.typed.Keys) screen.WriteLine("no field " + field + " on the screen");
		if (GUI.pressed != null) screen.WriteLine("no button " + GUI.pressed + " on the screen");
		// Cleared so that an unclaimed entry is reported once and does not carry over to the next
		// line.
		GUI.typed.Clear();
		GUI.pressed = null;
		Show();
	}

	/// <summary>
	/// An argument that parses as an integer goes as an int, so "5" arrives as 5 while "My_Track"
	/// stays a string.
	/// </summary>
	static void Send(GameObject to, string method, string argument) { to.SendMessage(method, argument == null ? null : int.TryParse(argument, out int n) ? n : argument); }

	// Frames as the player sees them, each taking its time, so that what the game waits for outside it (a web answer) comes as it would.
	static void Frames(int n) { for (int i = 0; i < n; i++) { PlayerLoop.Frame(); System.Threading.Thread.Sleep((int)(PlayerLoop.frameTime * 1000)); } }
	/// <summary>
	/// Rounds up to whole frames: with a frameTime of 0.03, one second gives CeilToInt(33.3) = 34
	/// frames.
	/// </summary>
	static void Seconds(float s) { Frames(Mathf.CeilToInt(s / PlayerLoop.frameTime)); }

	/// <summary>
	/// With an argument, it looks for a button whose name or method matches inside a list item with
	/// that text. Without one, it tries the name, then the method, then the last button whose label
	/// matches. A miss goes into GUI.pressed for an OnGUI button, and is reported after settling.
	/// </summary>
	static void Press(string name, string argument)
	{
		UIButton[] shown = Array.ConvertAll(UnityEngine.Object.FindObjectsOfType(typeof(UIButton)), b => (UIButton)b);
		UIButton found = argument != null ? Array.Find(shown, b => (b.name == name || b.methodToInvoke == name) && ItemText(b) == argument)	// a list item's, by the item's text
			: Array.Find(shown, b => b.name == name) ?? Array.Find(shown, b => b.methodToInvoke == name) ?? Array.FindLast(shown, b => Label(b) == name);	// by its label, the newest shown
		if (!found) { GUI.pressed = argument == null ? name : name + " " + argument; return; }
		if (argument == null) { found.Press(); return; }
		if (found is UIBtnChangePanel c && c.controlIsEnabled) c.panelManager.BringIn(c.panel);
		// Done by hand instead of through Press, so the method receives the argument. A disabled
		// control or a missing target sends nothing.
		if (found.controlIsEnabled && found.scriptWithMethodToInvoke) found.scriptWithMethodToInvoke.SendMessage(found.methodToInvoke, argument);
	}

	/// <summary>
	/// Acts on the first component of type T with that name and reports whether one was found.
	/// Quiet mode lets type fall back to GUI.typed without printing a miss.
	/// </summary>
	static bool Find<T>(string name, Action<T> act, bool quiet = false) where T : Component
	{
		foreach (T c in UnityEngine.Object.FindObjectsOfType(typeof(T))) if (c.name == name) { act(c); return true; }
		if (!quiet) screen.WriteLine("no " + typeof(T).Name + " " + name + " on the screen");
		return false;
	}

	static void Mouse(string[] w, bool hold)
	{
		Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
		// The finger count follows the number of coordinates: "down 100 200 300 400" gives (5 - 1)
		// / 2 = 2 touches. Only the first point sets mousePosition.
		Input.touchCount = hold ? (w.Length - 1) / 2 : 0;	// a finger for each point given
		Input.SetMouseButton(0, hold);
	}

	static void Key(string name, bool hold)
	{
		// A KeyCode name, in any case, sets a key. Anything else is taken as a named input button.
		if (Enum.TryParse(name, true, out KeyCode k)) Input.SetKey(k, hold); else Input.SetButton(name, hold);
	}

	// The text of the list item that the button is or is in (none: null).
	static string ItemText(UIButton b)
	{
		// Walks from the button up through its parents, so a delete button inside a list item
		// still yields that item's text.
		for (Transform t = b.transform; t; t = t.parent) if (t.GetComponent(typeof(UIListItemContainer)) is UIListItemContainer item) return item.Text;
		return null;
	}

	// A button's label: its text, a list item's text, or the button's own.
	static string Label(UIButton b)
	{
		SpriteText label = (SpriteText)b.GetComponentInChildren(typeof(SpriteText));
		return label ? label.Text : b.GetComponent(typeof(UIListItemContainer)) is UIListItemContainer item ? item.Text : b.text;
	}

	// The screen: the level, each panel manager's panel, the texts, buttons, sliders, toggles, fields, lists, images and sounds shown, what
	// OnGUI drew, then the log.
	static void Show()
	{
		screen.WriteLine("[" + Application.loadedLevelName + "] " + Time.time.ToString("0.00") + " s");
		foreach (UIPanelManager m in UnityEngine.Object.FindObjectsOfType(typeof(UIPanelManager)))
			screen.WriteLine("  panel   " + m.name + ": " + (m.CurrentPanel ? m.CurrentPanel.name : "-"));
		foreach (SpriteText t in UnityEngine.Object.FindObjectsOfType(typeof(SpriteText)))
			if (!t.transform.parent || !t.transform.parent.GetComponent(typeof(UIButton)))
				screen.WriteLine("  text    " + t.name + ": " + t.Text + (t.Color.a == 0 ? " (faded)" : ""));
		foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh))) screen.WriteLine("  text    " + t.name + ": " + t.text);
		foreach (UIButton b in UnityEngine.Object.FindObjectsOfType(typeof(UIButton)))
		{
			screen.WriteLine("  button  " + b.name + " [" + Label(b) + "] -> " + (b is UIBtnChangePanel c ? c.panel + " " : "") + b.methodToInvoke + (b.controlIsEnabled ? "" : " (disabled)"));
		}
		foreach (UISlider s in UnityEngine.Object.FindObjectsOfType(typeof(UISlider))) screen.WriteLine("  slider  " + s.name + ": " + s.Value.ToString("0.00"));
		foreach (UIProgressBar s in UnityEngine.Object.FindObjectsOfType(typeof(UIProgressBar))) screen.WriteLine("  bar     " + s.name + ": " + s.Value.ToString("0.00") + " " + s.Text);
		// The state's label is added only when StateNum indexes into stateLabels.
		foreach (UIStateToggleBtn t in UnityEngine.Object.FindObjectsOfType(typeof(UIStateToggleBtn))) screen.WriteLine("  toggle  " + t.name + ": state " + t.StateNum + (t.StateNum < t.stateLabels.Length ? " " + t.stateLabels[t.StateNum] : ""));
		foreach (UITextField f in UnityEngine.Object.FindObjectsOfType(typeof(UITextField))) screen.WriteLine("  field   " + f.name + ": " + f.Text);
		foreach (UIScrollList l in UnityEngine.Object.FindObjectsOfType(typeof(UIScrollList)))
		{
			string[] items = new string[l.Count];
			// Each list item is cast to UIListItemContainer and printed by its text.
			for (int i = 0; i < items.Length; i++) items[i] = ((UIListItemContainer)l.GetItem(i)).Text;
			screen.WriteLine("  list    " + l.name + " at " + l.ScrollPosition.ToString("0.00") + ": " + string.Join(", ", items));
		}
		foreach (Renderer r in UnityEngine.Object.FindObjectsOfType(typeof(Renderer)))
			if (r.enabled && r.sharedMaterial && r.sharedMaterial.mainTexture is Texture t)
				screen.WriteLine("  image   " + r.name + ": " + (t.name != "" ? t.name : t.width + "x" + t.height));
		// Printed only once a GameDirector's path has points.
		if (UnityEngine.Object.FindObjectOfType(typeof(GameDirector)) is GameDirector g && g.path.points != null) screen.WriteLine("  track   " + g.bridge.track.controlPoints.Length + " control points, " + g.path.points.Length + " track points, length " + g.path.length.ToString("0") + ", " + g.path.checkpoints.Length + " checkpoints, " + UnityEngine.Object.FindObjectsOfType(typeof(Pickup)).Length + " pickups, " + UnityEngine.Object.FindObjectsOfType(typeof(TrackProp)).Length + " props, seed " + g.bridge.track.seed);
		if (UnityEngine.Object.FindObjectOfType(typeof(Car)) is Car car) screen.WriteLine("  car     lap " + car.racer.position.ToString("0.00") + ", " + car.side.ToString("0.0") + " right of the centre line, boost " + car.pickups.boost.ToString("0.0"));
		if (UnityEngine.Object.FindObjectOfType(typeof(TrackEditorManager)) is TrackEditorManager e)
		{
			// Checked in this order, so drawing wins over AR, insert and delete. With none of
			// these set, the mode is walking.
			string mode = e.inDrawingMode() ? "drawing" : e.inARMode() ? "AR drawing" : e.inInsertMode() ? "inserting" : e.inDeleteMode() ? "deleting" : "walking";
			Color guide = e.myGuideCan.renderer.material.color;
			// One node less than the list's count is given as the count from the start. The guide
			// is reported as hidden when its renderer is off.
			screen.WriteLine("  path    " + (e.myPath.Count == 0 ? "no nodes" : e.myPath.Count - 1 + " nodes from the start (x z): " + string.Join(", ", e.myPath.ConvertAll(n => n.position.x.ToString("0.0") + " " + n.position.z.ToString("0.0")))) + "; " + mode + "; walker at " + e.myTrailWalker.transform.position.x.ToString("0.0") + " " + e.myTrailWalker.transform.position.z.ToString("0.0") + "; guide " + (!e.myGuideCan.renderer.enabled ? "hidden" : guide == Color.green ? "green" : guide == Color.red ? "red" : "white"));
		}
		foreach (AudioSource a in UnityEngine.Object.FindObjectsOfType(typeof(AudioSource))) screen.WriteLine("  sound   " + a.name + ": volume " + a.volume.ToString("0.00"));
		foreach (string item in GUI.Drawn()) screen.WriteLine("  gui     " + item.Replace("\n", " "));
		foreach (string l in log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries)) screen.WriteLine("  log     " + l.TrimEnd('\r'));
		// Cleared after printing, so each log line appears on one screen only.
		log.GetStringBuilder().Clear();
		screen.Flush();
	}
}
