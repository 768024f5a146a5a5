/*
 * Builds a convex hull in the plane: the points are sorted by x then y, then swept once for the
 * lower chain and once in reverse for the upper.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Hulls
{
	// Convex hull (monotone chain), counter-clockwise, no point repeated
	public static List<Vector2> MakeConvexHull(List<Vector2> points)
	{
		List<Vector2> sorted = new List<Vector2>(points);
		sorted.Sort((a, b) => a.x != b.x ? a.x.CompareTo(b.x) : a.y.CompareTo(b.y));
		if (sorted.Count < 3) return sorted;
		List<Vector2> hull = new List<Vector2>();
		for (int pass = 0; pass < 2; pass++)
		{
			int start = hull.Count;
			foreach (Vector2 p in sorted)
			{
				while (hull.Count >= start + 2 && Cross(hull[hull.Count - 2], hull[hull.Count - 1], p) <= 0) hull.RemoveAt(hull.Count - 1);
				hull.Add(p);
			}
			// Each chain's last point is where the other chain starts, so it is dropped here.
			hull.RemoveAt(hull.Count - 1);
			sorted.Reverse();
		}
		return hull;
	}

	static float Cross(Vector2 o, Vector2 a, Vector2 b) { return (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x); }
}
