/// <summary>
/// Three scopes a record can belong to: level, game or global.
/// </summary>
public enum EnumRecordScope { Level, Game, Global }
