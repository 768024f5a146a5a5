/*
 * A 3D segment: its start and end points, nothing else.
 */
using UnityEngine;

[System.Serializable]
public struct Line3
{
	public Vector3 start, end;

	public Line3(Vector3 start, Vector3 end) { this.start = start; this.end = end; }
}
