using UnityEngine;
using System.Collections;

// The Evvivan portal's client, on Global's object: the player's profile, the portal's addresses (its pages and images at baseURL,
// its scripts at backURL), forms to its scripts (read back as lines, flipped both ways when encrypt is on), popups, and the
// profile saved to the portal whenever the title comes back.
[System.Serializable]
public class Evvivan : MonoBehaviour
{
	public static Evvivan use;
	public static Evvivan instance { get { return use; } }
	public static bool encrypt;

	public GUISkin evvivanSkin;
	public EvvivanProfile profile = new EvvivanProfile();
	public int gameLogID;
	public bool isWebPlayer;
	public string baseURL = "http://portal.example/evvivan/", backURL = "http://portal.example/evvivan/";

	// The first one stays in use; a second comes with a Global that Global.Awake destroys.
	public virtual void Awake()
	{
		if (use) return;
		use = this;
		isWebPlayer = Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer;
	}

	// A form to the portal's scripts, carrying the player's hash (empty for a guest)
	public static EvvivanForm GetForm()
	{
		EvvivanForm form = new EvvivanForm(0);
		form.AddField("hash", use.profile.hash ?? string.Empty);
		return form;
	}

	public static string GetBaseURL(string path) { return use.baseURL + path; }

	public static string GetBackURL(string script) { return use.backURL + script; }

	public static string TextRead(string text) { return encrypt ? TextFlip(text) : text; }

	// Swaps the digits with n..w, so it is its own inverse and "n" reads as "0"
	public static string TextFlip(string text)
	{
		char[] c = text.ToCharArray();
		for (int i = 0; i < c.Length; i++)
		{
			if (c[i] >= '0' && c[i] <= '9') c[i] = (char)(c[i] - '0' + 'n');
			else if (c[i] >= 'n' && c[i] <= 'w') c[i] = (char)(c[i] - 'n' + '0');
		}
		return new string(c);
	}

	// A window with the text and one button; pressing it closes the popup (the returned one is then null)
	public virtual EvvivanPopup ShowPopup(string title, string text, string button)
	{
		EvvivanPopup popup = new GameObject("Evvivan Popup").AddComponent<EvvivanPopup>();
		popup.title = title;
		popup.text = text;
		popup.button = button;
		return popup;
	}

	public virtual void OnLevelWasLoaded(int level)
	{
		if (use == this && profile.online && Application.loadedLevelName == Global.use.levelTitle) StartCoroutine(SaveProfile());
	}

	// The game's records go into the profile on MessageEvvivanSaveProfile (delivered the next frame), then the profile's data
	// and the achievements go to the portal.
	public virtual IEnumerator SaveProfile()
	{
		new MessageEvvivanSaveProfile(profile);
		yield return null;
		string data = string.Empty;
		foreach (DictionaryEntry entry in profile.gameData) data += (data.Length > 0 ? "|" : string.Empty) + entry.Key + ":" + entry.Value;
		EvvivanForm form = GetForm();
		form.AddField("data", data);
		if (EvvivanAchievements.instance && EvvivanAchievements.instance.loaded) form.AddField("achievements", EvvivanAchievements.instance.SaveAchievements());
		yield return form.Submit("player_save");
	}
}
