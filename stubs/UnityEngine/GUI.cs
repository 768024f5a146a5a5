// Stand-in for the Unity engine's immediate-mode GUI and gizmos (GUI, GUILayout, GUIStyle, GUISkin, GUIContent, Gizmos):
// written from the game's calls, not Unity's code. Nothing is drawn; a button returns true once when the host has pressed its text.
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
		public static string tooltip = "";
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin;
		public static Color color = Color.white;
		internal static bool Take(string text)
		{
			if (pressed == null || pressed != text) return false;
			pressed = null;
			return true;
		}
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static bool RepeatButton(Rect position, string text, GUIStyle style) { return Take(text); }
	}

	public class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static void BeginArea(Rect screenRect) { }
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void FlexibleSpace() { }
		public static void Label(Texture image, params GUILayoutOption[] options) { }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Take(text); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Take(content.text); }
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
