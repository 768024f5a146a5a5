using System.IO;
using UnityEngine;
using Xunit;

public class LanguageTests
{
	static MainMenu Start(string data)
	{
		PlayerLoop.Reset();
		Application.persistentDataPath = data;
		Program.RegisterLevels();
		PlayerLoop.LoadNow("UI_MainMenu");
		PlayerLoop.Seconds(2);
		return (MainMenu)Object.FindObjectOfType(typeof(MainMenu));
	}

	static void Press(string name)
	{
		foreach (UIButton b in Object.FindObjectsOfType(typeof(UIButton))) if (b.name == name) { b.Press(); break; }
		PlayerLoop.Seconds(1);
	}

	[Fact]
	public void ALanguageRelabelsTheMenuAndTheFlagAndLastsToTheNextStart()
	{
		string data = Directory.CreateTempSubdirectory().FullName;
		MainMenu menu = Start(data);
		Assert.Equal("Flag_EN", menu.Flag.material.mainTexture.name);
		foreach (string button in new[] { "Button_Options", "Button_Language", "Button_German" }) Press(button);
		Assert.Equal("PUNKTE", menu.PlayerPointsLabel.Text);
		Assert.Equal("Flag_DE", menu.Flag.material.mainTexture.name);
		Assert.Equal(LanguageCode.DE, Language.GetLanguage());
		// Texts the menu sets from keys: the track and mode names in capitals.
		foreach (string button in new[] { "Button_Back", "Button_Back", "Button_Race", "Button_World", "Button_Germany", "Button_Trial" }) Press(button);
		Assert.Equal("DEUTSCHLAND", menu.LoadOutTrack.Text);
		Assert.Equal("ZEITFAHREN", menu.LoadOutMode.Text);

		// The next start is in German.
		menu = Start(data);
		Assert.Equal("PUNKTE", menu.PlayerPointsLabel.Text);
		Assert.Equal("Flag_DE", menu.Flag.material.mainTexture.name);
		foreach (string button in new[] { "Button_Options", "Button_Language", "Button_English" }) Press(button);
		Assert.Equal("POINTS", menu.PlayerPointsLabel.Text);
		Assert.Equal("Flag_EN", menu.Flag.material.mainTexture.name);
		Assert.Equal(LanguageCode.EN, Language.GetLanguage());
	}
}
