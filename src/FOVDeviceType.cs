/// <summary>
/// Field-of-view device types; only None is defined.
/// </summary>
public enum FOVDeviceType { None }
