using UnityEngine;

// The Evvivan portal. Declared for the build; the portal issue completes it (addresses, popups, the response reading).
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
	public string baseURL = string.Empty, backURL = string.Empty;

	public virtual void Awake() { use = this; }

	public static EvvivanForm GetForm() { return new EvvivanForm(0); }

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

	public virtual EvvivanPopup ShowPopup(string title, string text, string button) { return null; }
}
