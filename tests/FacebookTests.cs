/*
 * Logs in and out through the options' Facebook toggle, with the FACEBOOK_ACCOUNT environment
 * variable set to an account or removed. Reopening the menu on the same persistent data folder
 * checks that the log-in and the log-out both outlast a restart.
 */
using System;
using UnityEngine;
using Xunit;

public class FacebookTests
{
	// The options' Facebook toggle tapped, as the host's toggle line taps it.
	static void Toggle(MainMenu menu)
	{
		Menu.Press("Button_Options");
		menu.FacebookButton.ToggleState();
		// A second of frames lets the log-in or log-out finish before anything is read.
		PlayerLoop.Seconds(1);
	}

	[Fact]
	public void TheToggleLogsInTheAccountUntilLogOutAcrossStarts()
	{
		Environment.SetEnvironmentVariable("FACEBOOK_ACCOUNT", Menu.Account);
		MainMenu menu = Menu.Open();
		string data = Application.persistentDataPath;
		Toggle(menu);
		Assert.Equal("racer", menu.UsernameText.Text);
		// The locale button is shown only while logged in; it hides again after the log-out below.
		Assert.True(menu.Button_Locale.activeInHierarchy);
		Assert.Equal("United States", menu.Text_Locale.Text);
		Assert.Equal("1001", menu.UserCircuitButton.transform.Find("Button").GetComponent<WebUserCircuitInfo>().facebookID);
		Assert.Equal(1, PlayerPrefs.GetInt("Facebook"));
		Assert.Equal("alex@example.com", PlayerPrefs.GetString("fb_email"));
		Assert.Equal("US", PlayerPrefs.GetString("Device_locale"));

		// The same data folder, so the saved log-in is still there at this start.
		menu = Menu.Open(data);
		Assert.Equal("racer", menu.UsernameText.Text);
		Toggle(menu);
		Assert.Equal("LOG IN", menu.UsernameText.Text);
		Assert.False(menu.Button_Locale.activeInHierarchy);
		Assert.Equal(0, PlayerPrefs.GetInt("Facebook"));
		Assert.Equal("LOG IN", Menu.Open(data).UsernameText.Text);
	}

	[Fact]
	public void WithoutAnAccountTheLogInFails()
	{
		// A null value removes the variable, leaving no account to log in with.
		Environment.SetEnvironmentVariable("FACEBOOK_ACCOUNT", null);
		MainMenu menu = Menu.Open();
		Toggle(menu);
		Assert.Equal("LOG IN", menu.UsernameText.Text);
		Assert.Equal(0, PlayerPrefs.GetInt("Facebook"));
		Assert.False(PlayerPrefs.HasKey("fb_id"));
	}
}
