/// <summary>
/// Where a prop may stand on a turn: anywhere, inside or outside.
/// </summary>
public enum PropTurnPosition { Any, Inside, Outside }
