/// <summary>
/// Nine named anchor positions; the type carries values only, no behaviour.
/// </summary>
public enum BoundsType { Center, CenterRight, CenterLeft, TopRight, TopCenter, TopLeft, BottomRight, BottomCenter, BottomLeft }
