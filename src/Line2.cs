/*
 * A 2D segment from start to end, as Mathfx.LineInsersects takes.
 */
using UnityEngine;

[System.Serializable]
public struct Line2
{
	public Vector2 start, end;

	public Line2(Vector2 start, Vector2 end) { this.start = start; this.end = end; }
}
