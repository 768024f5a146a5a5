using System.IO;
using UnityEngine;
using Xunit;

// The main menu as the host loads it, for the tests: a start on a data folder, and a button tapped as EZ GUI taps it.
public static class Menu
{
	// A fresh engine on the data folder (a new one when none is given), then the menu.
	public static MainMenu Open(string data = null)
	{
		// The engine is reset before the data path is set, so nothing from an earlier test sees
		// the new folder.
		PlayerLoop.Reset();
		Application.persistentDataPath = data ?? Directory.CreateTempSubdirectory().FullName;
		// The levels are registered so that LoadNow can find "UI_MainMenu".
		Program.RegisterLevels();
		return Load();
	}

	// The menu loaded again, two seconds on: the main panel is in.
	public static MainMenu Load()
	{
		PlayerLoop.LoadNow("UI_MainMenu");
		// Two seconds covers the main panel, which comes in between the first and second second.
		PlayerLoop.Seconds(2);
		return (MainMenu)Object.FindObjectOfType(typeof(MainMenu));
	}

	// The Facebook stand-in's test account.
	public const string Account = "1001,racer,Alex,alex@example.com,en_US";

	// Logs the test account in as the log-in button does; its profile comes on the next frame.
	public static void LogIn(MainMenu menu)
	{
		// This is a process-wide setting, read when the log-in runs, and it stays set for later
		// tests.
		System.Environment.SetEnvironmentVariable("FACEBOOK_ACCOUNT", Account);
		menu.FacebookOn();
		PlayerLoop.Frame();
	}

	// Taps the shown button of that name or method (with an argument, sends it as the host's press does); then a second passes.
	public static void Press(string name, string argument = null)
	{
		// The first button matching by name or method is taken.
		foreach (UIButton b in Object.FindObjectsOfType(typeof(UIButton)))
			if (b.name == name || b.methodToInvoke == name)
			{
				// With an argument, the method is called directly, as the host's press sends it.
				if (argument == null) b.Press(); else b.scriptWithMethodToInvoke.SendMessage(b.methodToInvoke, argument);
				PlayerLoop.Seconds(1);
				return;
			}
		Assert.Fail("no button " + name);
	}
}
