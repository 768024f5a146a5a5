/*
 * Switches the menu to German and back, checking the points label, the flag texture, the texts
 * built from keys and that the choice survives a restart on the same data folder.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LanguageTests
{
	[Fact]
	public void ALanguageRelabelsTheMenuAndTheFlagAndLastsToTheNextStart()
	{
		// A folder of its own, so the second Open starts with the language chosen here.
		string data = Directory.CreateTempSubdirectory().FullName;
		MainMenu menu = Menu.Open(data);
		Assert.Equal("Flag_EN", menu.Flag.material.mainTexture.name);
		foreach (string button in new[] { "Button_Options", "Button_Language", "Button_German" }) Menu.Press(button);
		Assert.Equal("PUNKTE", menu.PlayerPointsLabel.Text);
		Assert.Equal("Flag_DE", menu.Flag.material.mainTexture.name);
		Assert.Equal(LanguageCode.DE, Language.GetLanguage());
		// Texts the menu sets from keys: the track and mode names in capitals.
		foreach (string button in new[] { "Button_Back", "Button_Back", "Button_Race", "Button_World", "Button_Germany", "Button_Trial" }) Menu.Press(button);
		Assert.Equal("DEUTSCHLAND", menu.LoadOutTrack.Text);
		Assert.Equal("ZEITFAHREN", menu.LoadOutMode.Text);

		// The next start is in German.
		menu = Menu.Open(data);
		Assert.Equal("PUNKTE", menu.PlayerPointsLabel.Text);
		Assert.Equal("Flag_DE", menu.Flag.material.mainTexture.name);
		foreach (string button in new[] { "Button_Options", "Button_Language", "Button_English" }) Menu.Press(button);
		Assert.Equal("POINTS", menu.PlayerPointsLabel.Text);
		Assert.Equal("Flag_EN", menu.Flag.material.mainTexture.name);
		Assert.Equal(LanguageCode.EN, Language.GetLanguage());
	}
}
