/// <summary>
/// The two desktop operating systems, macOS and Windows.
/// </summary>
public enum EnumPlatform { OSX, Windows }
