using UnityEngine;

// Easing and geometry helpers used by track generation, input and the GUI.
[System.Serializable]
public class Mathfx
{
	public static float Hermite(float value) { return value * value * (3f - 2f * value); }

	public static float EaseInSine(float start, float end, float value) { end -= start; return -end * Mathf.Cos(value * (Mathf.PI * 0.5f)) + end + start; }

	public static float EaseOutCubic(float start, float end, float value) { value--; end -= start; return end * (value * value * value + 1) + start; }

	public static float EaseInOutCubic(float start, float end, float value)
	{
		value /= .5f; end -= start;
		if (value < 1) return end * 0.5f * value * value * value + start;
		value -= 2;
		return end * 0.5f * (value * value * value + 2) + start;
	}

	// Point of the segment lineStart-lineEnd nearest to point
	public static Vector3 NearestPointStrict(Vector3 lineStart, Vector3 lineEnd, Vector3 point)
	{
		Vector3 full = lineEnd - lineStart;
		float length = full.magnitude;
		if (length == 0) return lineStart;
		Vector3 dir = full / length;
		return lineStart + Mathf.Clamp(Vector3.Dot(point - lineStart, dir), 0, length) * dir;
	}

	// Crossing point of two segments, Vector2.zero when they don't cross
	public static Vector2 LineInsersects(Line2 a, Line2 b)
	{
		Vector2 r = a.end - a.start, s = b.end - b.start, q = b.start - a.start;
		float d = r.x * s.y - r.y * s.x;
		if (d == 0) return Vector2.zero;
		float t = (q.x * s.y - q.y * s.x) / d, u = (q.x * r.y - q.y * r.x) / d;
		if (t < 0 || t > 1 || u < 0 || u > 1) return Vector2.zero;
		return a.start + r * t;
	}
}
