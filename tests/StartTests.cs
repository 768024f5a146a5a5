/*
 * Drives the main menu through its buttons and checks the opening panels and car title. It then
 * picks the next car, saved as CarSelected 1, and chooses race, region, track and mode. Finally,
 * pressing Go loads Germany through the loading level.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void MainMenuShowsTheGarageThenLoadsTheRaceThroughTheLoadingLevel()
	{
		MainMenu menu = Menu.Open();
		Assert.Equal("Panel_Title", menu.titleBar.CurrentPanel.name);
		Assert.Equal("Panel_Main", menu.mainMenu.CurrentPanel.name);
		Assert.Equal("0", menu.PlayerPoints.Text);
		Assert.Equal("Car 1", menu.PlayerCarTitle.Text);

		Menu.Press("NextCar");
		Assert.Equal("Car 2", menu.PlayerCarTitle.Text);
		Assert.Equal("292 kph", menu.PlayerTopSpeed.Text);
		Assert.Equal(1, PlayerPrefs.GetInt("CarSelected"));

		foreach (string button in new[] { "Button_Race", "Button_World", "Button_Germany", "Button_Trial" }) Menu.Press(button);
		Assert.Equal("TIME TRIAL", menu.LoadOutMode.Text);
		Menu.Press("Button_Go");
		Assert.Equal("Germany", Application.loadedLevelName);	// UI_Loading has loaded it
		Assert.Equal("Germany", MainMenu.TrackSelected);
	}
}
