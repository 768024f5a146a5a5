/// <summary>
/// Device kinds, with None and Android split into plain and wide.
/// </summary>
public enum DeviceType { None, IPhone, iPad, Android, AndroidWide }
