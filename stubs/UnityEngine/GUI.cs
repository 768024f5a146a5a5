// Stand-in for the Unity engine's immediate-mode GUI and gizmos (GUI, GUILayout, GUIStyle, GUISkin, GUIContent, Gizmos):
// written from the game's calls, not Unity's code. Nothing is drawn: what OnGUI draws in a frame is recorded as text lines for the
// host to print; a button returns true once when the host has pressed its text, a text field takes what the host typed into it.
using System.Collections.Generic;

namespace UnityEngine
{
	[System.Serializable]
	public class GUIStyle
	{
		public string name = "";
		public static implicit operator GUIStyle(string str) { return new GUIStyle { name = str }; }
	}
	public sealed class GUISkin : Object { }
	public class GUIContent
	{
		public string text, tooltip;
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
	}
	public sealed class GUILayoutOption { }

	public class GUI
	{
		// The text of the button the host pressed; the first button drawn with that text takes it.
		public static string pressed;
		// What the host typed into a text field, by the field's name (SetNextControlName); the field takes it when drawn.
		public static Dictionary<string, string> typed = new Dictionary<string, string>();
		public static string tooltip = "";
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin;
		public static Color color = Color.white;
		static string nextName = "";
		static List<string> drawn = new List<string>();
		static int frame = -1;
		// What was drawn in the last frame, an item a line: a label's text (an image as its size), a button's text in [ ], a text field
		// as its name and text, a window's title in == ==; then the style, and the alpha of what is faded.
		public static string[] Drawn() { return frame == Time.frameCount - 1 ? drawn.ToArray() : new string[0]; }
		internal static void Draw(string item, GUIStyle style)
		{
			if (frame != Time.frameCount) { drawn.Clear(); frame = Time.frameCount; }
			if (item == "" || item == "[]") return;
			if (style != null && style.name != "") item += " {" + style.name + "}";
			drawn.Add(color.a < 1 ? item + " (alpha " + color.a.ToString("0.00") + ")" : item);
		}
		internal static bool Take(string text, GUIStyle style)
		{
			Draw("[" + text + "]", style);
			if (pressed == null || pressed != text) return false;
			pressed = null;
			return true;
		}
		internal static string Field(string text, char mask)
		{
			string name = nextName;
			nextName = "";
			if (typed.TryGetValue(name, out string t)) { typed.Remove(name); text = t; }
			Draw(name + ": " + (mask != 0 ? new string(mask, text.Length) : text) + "_", null);
			return text;
		}
		// Unity's GUI state as each script's OnGUI begins.
		internal static void Reset() { matrix = Matrix4x4.identity; skin = null; color = Color.white; }
		public static void SetNextControlName(string name) { nextName = name; }
		public static void Label(Rect position, string text, GUIStyle style) { Draw(text, style); }
		public static bool RepeatButton(Rect position, string text, GUIStyle style) { return Take(text, style); }
	}

	public class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static void BeginArea(Rect screenRect) { }
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) { GUI.Draw("== " + text + " ==", style); }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void FlexibleSpace() { }
		public static void Label(Texture image, params GUILayoutOption[] options) { GUI.Draw(image ? "image " + (image.name != "" ? image.name : image.width + "x" + image.height) : "", null); }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Draw(text, null); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Draw(text, style); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Take(text, null); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Take(text, style); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Take(content.text, style); }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Field(text, (char)0); }
		public static string PasswordField(string password, char maskChar, params GUILayoutOption[] options) { return GUI.Field(password, maskChar); }
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
