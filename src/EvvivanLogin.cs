using UnityEngine;
using System.Collections;

// The portal's log-in screen (the Login level): a name and password logged in against the portal, or a guest; once logged in,
// play or log out; and Sandbox Mode for those with access. A log-in sends MessageEvvivanLogin with the profile and goes to the title.
[System.Serializable]
public class EvvivanLogin : MonoBehaviour
{
	public static bool forceLogout;

	public string userName = string.Empty, password = string.Empty, status = string.Empty;

	public virtual void Start()
	{
		if (forceLogout) Evvivan.use.profile = new EvvivanProfile();
		forceLogout = false;
	}

	// After a guest's game: what logging in gives
	public static void Nag()
	{
		Evvivan.use.ShowPopup("Evvivan", "Log in to Evvivan to keep your records, earn achievements and put your name on the leaderboards!", "OK");
	}

	public virtual void OnGUI()
	{
		GUI.matrix = Global.use.guiMatrix;
		GUI.skin = Evvivan.use.evvivanSkin;
		GUILayout.BeginArea(new Rect(300, 150, 400, 400), "Evvivan", "window");
		if (Evvivan.use.profile.online)
		{
			GUILayout.Label("Logged in as " + Evvivan.use.profile.name);
			if (GUILayout.Button("Play")) Global.use.FlowTitle();
			if (GUILayout.Button("Log Out")) Evvivan.use.profile = new EvvivanProfile();
		}
		else
		{
			GUI.SetNextControlName("Name");
			userName = GUILayout.TextField(userName);
			GUI.SetNextControlName("Password");
			password = GUILayout.PasswordField(password, '*');
			if (GUILayout.Button("Log In")) StartCoroutine(LogIn());
			if (GUILayout.Button("Play as Guest"))
			{
				EvvivanProfile guest = new EvvivanProfile();
				guest.name = "Guest";
				guest.guest = true;
				LoggedIn(guest);
			}
		}
		if (GUILayout.Button("Sandbox Mode"))
		{
			if (Global.use.CanPlaySandbox()) Global.use.StartCoroutine(Global.use.FlowSandbox());
			else Evvivan.use.ShowPopup("Sandbox Mode", "Sandbox Mode is for Evvivan subscribers and those who bought the game.", "OK");
		}
		GUILayout.Label(status);
		GUILayout.EndArea();
	}

	// The portal answers the profile: hash, name, e-mail, subscriber, purchased, the game log's id, the achievements, the game's data
	public virtual IEnumerator LogIn()
	{
		status = "Logging in...";
		EvvivanForm form = Evvivan.GetForm();
		form.AddField("name", userName);
		form.AddField("password", password);
		yield return form.Submit("player_login");
		if (!string.IsNullOrEmpty(form.www.error)) status = "Connection error. Sorry!";
		else if (!form.OK()) status = form.Error();
		else
		{
			string[] lines = form.GetLines();
			EvvivanProfile profile = new EvvivanProfile();
			profile.hash = lines[1];
			profile.name = lines[2];
			profile.email = lines[3];
			profile.subscriber = lines[4] == "1";
			profile.purchased = lines[5] == "1";
			profile.password = password;
			profile.online = true;
			Evvivan.use.gameLogID = form.GetLineAsInt(6);
			if (EvvivanAchievements.instance) EvvivanAchievements.instance.LoadAchievements(lines[7]);
			foreach (string pair in lines[8].Split('|'))
				if (pair.Contains(":")) profile.gameData[pair.Substring(0, pair.LastIndexOf(':'))] = pair.Substring(pair.LastIndexOf(':') + 1);
			LoggedIn(profile);
		}
	}

	public virtual void LoggedIn(EvvivanProfile profile)
	{
		Evvivan.use.profile = profile;
		new MessageEvvivanLogin(profile);
		Global.use.FlowTitle();
	}
}
