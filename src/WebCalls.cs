using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

// The game's calls to its online database (MainMenu.DatabaseURL): leaderboards, bonus codes, user circuits, competitions.
// On RunTimeScripts in the menu and on GameGUI's object in a race; each call asks a script in a coroutine and answers the
// scripts on its own object by SendMessage. Answers are rows, one a line, fields tab-separated.
[System.Serializable]
public class WebCalls : MonoBehaviour
{
	public static bool ScoreDownloadComplete;
	public static WWW TrackDownload;

	// A track of the user circuit list: a button that sends SelectUser with the track name.
	public GameObject CircuitListItem;

	// The listed creator's tracks: trackid, creatorfacebookid, creatorfacebookusername, locationtype, featured, RatingCount, RatingTotal, trackname.
	string[][] circuits = new string[0][];
	List<IUIListObject> userBoards = new List<IUIListObject>();

	static WWW Ask(string script) { return new WWW(MainMenu.DatabaseURL + script); }

	static string[][] Rows(WWW www)
	{
		if (!string.IsNullOrEmpty(www.error)) { print("WWW ERROR: " + www.error); return new string[0][]; }
		return Array.ConvertAll(www.text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries), r => r.TrimEnd('\r').Split('\t'));
	}

	MainMenu Menu { get { return (MainMenu)GetComponent(typeof(MainMenu)); } }

	// ====== LEADERBOARDS ======
	public virtual void ClearLeaderboard()
	{
		Menu.ScoreScrollList.ClearList(true);
		ClearUserBoards();
		ScoreDownloadComplete = true;
	}

	// The track's scores, best first.
	public virtual IEnumerator getSpecificScores(string TrackID)
	{
		ScoreDownloadComplete = false;
		WWW www = Ask("BrireRoF1_GetLB.php?trackid=" + WWW.EscapeURL(TrackID));
		yield return www;
		Menu.ScoreScrollList.ClearList(true);
		string[][] rows = Rows(www);
		for (int i = 0; i < rows.Length; i++)
			Menu.ScoreScrollList.CreateItem(Menu.ScoreListItem, (i + 1) + ". " + rows[i][0] + "  " + Helpers.FormatTimePrecise(float.Parse(rows[i][1], CultureInfo.InvariantCulture)) + "  " + rows[i][3]);
		ScoreDownloadComplete = true;
	}

	// The user's uploaded tracks in the leaderboard list; a tap on one shows its scores.
	public virtual IEnumerator SetUpUserLeaderboards(string fbid)
	{
		WWW www = UserTracks(fbid);
		yield return www;
		ClearUserBoards();
		foreach (string[] row in Rows(www))
		{
			IUIListObject item = Menu.LeaderScrollList.CreateItem(Menu.LeaderListItem, row[7]);
			LeaderboardHelper helper = (LeaderboardHelper)item.gameObject.GetComponentsInChildren(typeof(LeaderboardHelper), true)[0];
			helper.TrackID = row[0];
			helper.TrackName = row[7];
			userBoards.Add(item);
		}
	}

	void ClearUserBoards()
	{
		foreach (IUIListObject item in userBoards) Menu.LeaderScrollList.RemoveItem(item, true);
		userBoards.Clear();
	}

	// A creator's uploaded tracks (rows as in circuits).
	static WWW UserTracks(string fbid) { return Ask("Tracks_GetUserTracks.php?creatorfacebookid=" + WWW.EscapeURL(fbid)); }

	// ====== BONUS CODES ======
	public virtual IEnumerator BonusCode(string code)
	{
		List<string> used = new List<string>(PlayerPrefsX.GetStringArray("UsedCodes"));
		if (code.Length == 0) { SendMessage("CodeTryAgain"); yield break; }
		if (used.Contains(code)) { SendMessage("CodePreviouslyWon"); yield break; }
		WWW www = Ask("BrireRoF1_BonusCode.php?code=" + WWW.EscapeURL(code));
		yield return www;
		string[][] rows = Rows(www);
		if (rows.Length > 0 && rows[0][0] == "1")
		{
			used.Add(code);
			PlayerPrefsX.SetStringArray("UsedCodes", used.ToArray());
			SendMessage("WinningCode");
		}
		else SendMessage("CodeTryAgain");
	}

	// ====== USER CIRCUITS ======
	public virtual void ClearCircuits()
	{
		Menu.CircuitScrollList.ClearList(true);
		circuits = new string[0][];
	}

	// The user-circuit button carries the user's id.
	public virtual void CircuitCheck()
	{
		((WebUserCircuitInfo)Menu.UserCircuitButton.transform.Find("Button").GetComponent(typeof(WebUserCircuitInfo))).facebookID = PlayerPrefs.GetString("fb_id");
	}

	public virtual IEnumerator getUserTrackList(string fbid)
	{
		WWW www = UserTracks(fbid);
		yield return www;
		ClearCircuits();
		circuits = Rows(www);
		foreach (string[] row in circuits) Menu.CircuitScrollList.CreateItem(CircuitListItem, row[7]);
	}

	// The chosen track: from the device if it is there, else downloaded (on an object kept through the load of UI_Loading).
	public virtual void SetUpUserTrack(string name)
	{
		string[] row = Array.Find(circuits, r => r[7] == name);
		if (row == null) return;
		MainMenu.Track = name;
		MainMenu.Creator = row[2];
		MainMenu.DataBaseTrackID = int.Parse(row[0]);
		if (File.Exists(Path.Combine(Application.persistentDataPath, name + ".txt")))
		{
			Menu.mainMenuHelper.SetUserTrack(name);
			MainMenu.UserTrackDownloaded = true;
			return;
		}
		MainMenu.UserTrackDownloaded = false;
		MainMenuHelper keeper = (MainMenuHelper)new GameObject("TrackDownload").AddComponent(typeof(MainMenuHelper));
		DontDestroyOnLoad(keeper);
		keeper.StartCoroutine(Download(keeper, MainMenu.DatabaseURL + "Tracks/" + row[1] + "/" + WWW.EscapeURL(name), name, row[3]));
	}

	static IEnumerator Download(MainMenuHelper keeper, string url, string name, string location)
	{
		WWW data = TrackDownload = new WWW(url + ".txt");
		yield return data;
		WWW thumbnail = TrackDownload = new WWW(url + ".png");
		yield return thumbnail;
		if (!string.IsNullOrEmpty(data.error) || !string.IsNullOrEmpty(thumbnail.error)) print("WWW ERROR: " + data.error + thumbnail.error);
		else
		{
			string path = Path.Combine(Application.persistentDataPath, name);
			File.WriteAllBytes(path + ".txt", data.bytes);
			File.WriteAllBytes(path + ".png", thumbnail.bytes);
			File.WriteAllText(path + ".nfo", location);
			keeper.SetUserTrack(name);
			MainMenu.UserTrackDownloaded = true;
		}
		Destroy(keeper.gameObject);
	}

	// ====== COMPETITIONS ======
	// The running competition's rows (a MainMenu static field's name, its value), or none.
	public virtual IEnumerator GetCompetition()
	{
		WWW www = Ask("BrireRoF1_GetCompetition.php");
		yield return www;
		string[][] rows = Rows(www);
		foreach (string[] row in rows)
		{
			FieldInfo f = typeof(MainMenu).GetField(row[0], BindingFlags.Public | BindingFlags.Static);
			if (f != null) f.SetValue(null, Convert.ChangeType(row[1], f.FieldType, CultureInfo.InvariantCulture));
		}
		MainMenu.CompetitionActive = rows.Length > 0;
		SendMessage(rows.Length > 0 ? "CompetitionDownloaded" : "CompetitionOff");
	}

	// The race's entry, with the code the player typed (GameGUI's TryCode) or with none required.
	public virtual void CompetitionCode(string code)
	{
		if (code.Length == 0) { MainMenu.Competition_CodeValid = "false"; SendMessage("CodeError1"); }
		else StartCoroutine(Enter(code, "CodeSuccess"));
	}

	public virtual void Competition_NoCode() { StartCoroutine(Enter(string.Empty, "Success_NoCode")); }

	IEnumerator Enter(string code, string success)
	{
		WWW www = Ask("BrireRoF1_CompetitionCode.php?code=" + WWW.EscapeURL(code) + "&competitionid=" + MainMenu.CompetitionID +
			"&facebookid=" + WWW.EscapeURL(PlayerPrefs.GetString("fb_id")) + "&facebookusername=" + WWW.EscapeURL(PlayerPrefs.GetString("fb_username")) +
			"&totaltimems=" + GameDirector.use.raceTime.ToString(CultureInfo.InvariantCulture) + "&trackid=" + MainMenu.DataBaseTrackID);
		yield return www;
		string[][] rows = Rows(www);
		string answer = rows.Length > 0 ? rows[0][0] : null;
		MainMenu.Competition_CodeValid = answer == "valid" ? "true" : "false";
		if (answer == "valid")
		{
			MainMenu.Competition_CodeCountry = rows[0].Length > 2 ? rows[0][1] : string.Empty;
			MainMenu.Competition_CodeOrigin = rows[0].Length > 2 ? rows[0][2] : string.Empty;
		}
		SendMessage(answer == "valid" ? success : answer == "used" ? "CodeError2" : answer == "invalid" ? "CodeError1" : "CodeError3");
	}
}
