// Stand-in for the Unity engine's Application, PlayerPrefs, Screen, Input, Debug, device settings and script attributes:
// settings the host or a test sets, written from the game's calls, not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor = 7, IPhonePlayer, Android = 11 }
	public enum iPhoneGeneration { Unknown, iPhone, iPhone3G, iPhone3GS, iPodTouch1Gen, iPodTouch2Gen, iPodTouch3Gen, iPad1Gen, iPhone4, iPodTouch4Gen, iPad2Gen, iPhone4S, iPad3Gen }
	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
	public enum KeyCode { None, Backspace = 8, Tab, Return = 13, Escape = 27, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow = 273, DownArrow, RightArrow, LeftArrow, RightShift = 303, LeftShift }

	public static class iPhoneSettings { public static iPhoneGeneration generation = iPhoneGeneration.iPad3Gen; }
	public static class NotificationServices
	{ public static void UnregisterForRemoteNotifications() { Debug.Log("NotificationServices.UnregisterForRemoteNotifications()"); } }

	public static class Application
	{
		/// <summary>
		/// A settable field that starts as the iPhone player; Unity reports the platform that is
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.IPhonePlayer;
		public static string dataPath = Path.Combine(Path.GetTempPath(), "unity-player", "Data");
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-player", "Documents");
		public static string absoluteURL = "", loadedLevelName = "";
		public static int loadedLevel = -1, targetFrameRate = -1;
		public static bool isEditor;
		// The levels the host can build, by name; the index is the order they were registered in.
		internal static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static List<string> levelNames = new List<string>();
		public static void RegisterLevel(string name, Action build) { if (!levels.ContainsKey(name)) levelNames.Add(name); levels[name] = build; }
		public static void LoadLevel(string name) { PlayerLoop.LoadLevel(name); }
		public static void LoadLevel(int index) { PlayerLoop.LoadLevel(index >= 0 && index < levelNames.Count ? levelNames[index] : index.ToString()); }
		/// <summary>
		/// This and the next three answer 1 or true for any name or index, so every level counts as
		/// fully streamed; in Unity they report how far a streamed level has really downloaded.
		/// </summary>
		public static float GetStreamProgressForLevel(string name) { return 1; }
		public static float GetStreamProgressForLevel(int index) { return 1; }
		public static bool CanStreamedLevelBeLoaded(string name) { return true; }
		public static bool CanStreamedLevelBeLoaded(int index) { return true; }
		/// <summary>
		/// Only logs the address; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL(" + url + ")"); }
		/// <summary>
		/// Logs and sends OnApplicationQuit but leaves the process running; Unity's Quit ends the
		/// player, and is ignored in the editor.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit()"); PlayerLoop.Call("OnApplicationQuit"); }
	}

	// Kept in the file PlayerPrefs (no .txt: the menu lists those as tracks) under persistentDataPath, one "key<TAB>type<TAB>value" line a key, so they last.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string file;
		static Dictionary<string, object> Prefs()
		{
			string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs");
			if (prefs != null && path == file) return prefs;
			file = path;
			prefs = new Dictionary<string, object>();
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					string[] p = line.Split('\t');
					if (p.Length < 3) continue;
					string v = Unescape(p[2]);
					prefs[Unescape(p[0])] = p[1] == "i" ? int.Parse(v) : p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
				}
			return prefs;
		}
		internal static void Reload() { prefs = null; }
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}
		/// <summary>
		/// Every write rewrites the whole file at once; Unity keeps changes in memory until Save is
		/// called or the player quits.
		/// </summary>
		static void Set(string key, object value) { Prefs()[key] = value; Save(); }
		static object Get(string key) { Prefs().TryGetValue(key, out object v); return v; }
		public static void Save()
		{
			var b = new StringBuilder();
			foreach (var p in Prefs())
				b.Append(Escape(p.Key)).Append('\t').Append(p.Value is int ? "i" : p.Value is float ? "f" : "s").Append('\t')
					.Append(Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture))).Append('\n');
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(file, b.ToString());
		}
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key) is int v ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { return Get(key) is float v ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key) is string v ? v : defaultValue; }
		public static bool HasKey(string key) { return Prefs().ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs().Remove(key); Save(); }
		public static void DeleteAll() { Prefs().Clear(); Save(); }
	}

	/// <summary>
	/// Fixed at 1024 by 768 unless the host sets them; Unity reports the real screen or window
	/// size.
	/// </summary>
	public static class Screen { public static int width = 1024, height = 768; }

	// What the player does, as the host or a test sets it; a press or release shows as Down/Up for the frame that follows.
	public static class Input
	{
		public static Vector3 mousePosition, acceleration;
		public static int touchCount;
		static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static void Set(string id, bool hold)
		{
			if (hold && held.Add(id)) down.Add(id);
			if (!hold && held.Remove(id)) up.Add(id);
		}
		static string Key(string name) { return Enum.TryParse(name.Replace(" ", ""), true, out KeyCode k) ? "key:" + k : "key:" + name; }
		public static void SetMouseButton(int button, bool hold) { Set("mouse:" + button, hold); }
		public static void SetKey(KeyCode key, bool hold) { Set("key:" + key, hold); }
		public static void SetButton(string name, bool hold) { Set("button:" + name, hold); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Reset() { EndFrame(); held.Clear(); axes.Clear(); mousePosition = acceleration = Vector3.zero; touchCount = 0; }
		public static bool GetMouseButton(int button) { return held.Contains("mouse:" + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains("mouse:" + button); }
		public static bool GetKey(KeyCode key) { return held.Contains("key:" + key); }
		public static bool GetKey(string name) { return held.Contains(Key(name)); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains("key:" + key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains("key:" + key); }
		public static bool GetButtonDown(string name) { return down.Contains("button:" + name); }
		public static float GetAxis(string name) { axes.TryGetValue(name, out float v); return v; }
	}

	// Logs go to the console (standard output), where the host shows them.
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { LogError(exception); }
		/// <summary>
		/// Both draw nothing here; Unity draws these lines in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
