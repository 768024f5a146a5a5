using UnityEngine;
using System.Collections;

[System.Serializable]
public class Interpolate
{
	// Catmull-Rom spline through points: the first point, then slices + 1 steps a segment, each segment ending on its end point
	// (so a loop ends back on points[0]).
	public static IEnumerator NewCatmullRom(Vector3[] points, int slices, bool loop)
	{
		if (points.Length < 2) yield break;
		yield return points[0];
		int last = points.Length - 1, steps = slices + 1;
		for (int current = 0; current < (loop ? last + 1 : last); current++)
		{
			int previous = current == 0 ? (loop ? last : 0) : current - 1;
			int end = current == last ? 0 : current + 1;
			int next = end == last ? (loop ? 0 : end) : end + 1;
			for (int step = 1; step <= steps; step++)
				yield return CatmullRom(points[previous], points[current], points[end], points[next], (float)step / steps);
		}
	}

	static Vector3 CatmullRom(Vector3 previous, Vector3 start, Vector3 end, Vector3 next, float t)
	{
		float t2 = t * t, t3 = t2 * t;
		return previous * (-0.5f * t3 + t2 - 0.5f * t) + start * (1.5f * t3 - 2.5f * t2 + 1.0f)
			+ end * (-1.5f * t3 + 2.0f * t2 + 0.5f * t) + next * (0.5f * t3 - 0.5f * t2);
	}
}
