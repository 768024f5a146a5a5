/// <summary>
/// An empty enum of pickup kinds: no value has a name.
/// </summary>
public enum PickupType { }
