// The debug watch window: sections of labelled values that debug builds show each frame. No window draws them yet (the portal issue's).
[System.Serializable]
public class DebugWatch
{
	public static void Begin(string header) { }

	public static void Add(string label, object value) { }

	public static void End() { }
}
