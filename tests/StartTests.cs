using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	// Taps the shown button of that name, as EZ GUI does, and lets a second pass.
	static void Press(string name)
	{
		foreach (UIButton b in Object.FindObjectsOfType(typeof(UIButton))) if (b.name == name) { b.Press(); break; }
		PlayerLoop.Seconds(1);
	}

	[Fact]
	public void MainMenuShowsTheGarageThenLoadsTheRaceThroughTheLoadingLevel()
	{
		PlayerLoop.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Program.RegisterLevels();
		PlayerLoop.LoadNow("UI_MainMenu");
		PlayerLoop.Seconds(2);
		MainMenu menu = (MainMenu)Object.FindObjectOfType(typeof(MainMenu));
		Assert.Equal("Panel_Title", menu.titleBar.CurrentPanel.name);
		Assert.Equal("Panel_Main", menu.mainMenu.CurrentPanel.name);
		Assert.Equal("0", menu.PlayerPoints.Text);
		Assert.Equal("Car 1", menu.PlayerCarTitle.Text);

		Press("NextCar");
		Assert.Equal("Car 2", menu.PlayerCarTitle.Text);
		Assert.Equal("292 kph", menu.PlayerTopSpeed.Text);
		Assert.Equal(1, PlayerPrefs.GetInt("CarSelected"));

		foreach (string button in new[] { "Button_Race", "Button_World", "Button_Germany", "Button_Trial" }) Press(button);
		Assert.Equal("TIME TRIAL", menu.LoadOutMode.Text);
		Press("Button_Go");
		Assert.Equal("UI_Loading", Application.loadedLevelName);
		Assert.Equal("Germany", MainMenu.TrackSelected);
	}
}
