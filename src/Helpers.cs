// The static utilities that the game's scripts call.
using System;
using System.Collections;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

[Serializable]
public class Helpers
{
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	// 0 at min, 1 at max, clamped; min > max reverses the range
	public static float PercentInRange(float value, float min, float max)
	{	return min == max ? (value >= max ? 1 : 0) : Mathf.Clamp01((value - min) / (max - min));	}
	/// <summary>
	/// Clamped through PercentInRange: RemapRange(5, 0, 10, 100, 200) gives 150, and 15 gives 200.
	/// </summary>
	public static float RemapRange(float value, float inMin, float inMax, float outMin, float outMax)
	{	return outMin + (outMax - outMin) * PercentInRange(value, inMin, inMax);	}

	// m:ss (h:mm:ss from an hour)
	public static string FormatTime(float time)
	{
		// Negative times show as 0:00. Example: 3725.9 gives "1:02:05" and 125 gives "2:05".
		int s = (int)Math.Max(0, Math.Floor(time));
		return s >= 3600 ? string.Format("{0}:{1:00}:{2:00}", s / 3600, s / 60 % 60, s % 60) : string.Format("{0}:{1:00}", s / 60, s % 60);
	}
	// m:ss.t; an unset (zero, negative) time shows as GameGUI's blank -:--.-
	public static string FormatTimePrecise(float time)
	{
		// The negated test also sends NaN to the blank form.
		if (!(time > 0) || float.IsInfinity(time))	return "-:--.-";
		// Tenths are truncated. The small bias keeps a value like 12.3, stored as slightly less,
		// from dropping to 122. Example: 83.45 gives "1:23.4".
		int t = (int)(time * 10f + 1e-3f);
		return string.Format("{0}:{1:00}.{2}", t / 600, t / 10 % 60, t % 10);
	}
	/// <summary>
	/// Invariant culture keeps "," for thousands and "." for decimals everywhere: -1234.5 gives
	/// "-$1,234.50".
	/// </summary>
	public static string FormatMoney(float value)
	{	return (value < 0 ? "-$" : "$") + Math.Abs(value).ToString("#,0.00", inv);	}
	public static string OrdinalSuffix(int n)
	{
		n = Math.Abs(n);
		// 11, 12, 13, 111 and 112 take "th", while 21 takes "st".
		if (n % 100 >= 11 && n % 100 <= 13)	return "th";
		switch (n % 10) { case 1: return "st"; case 2: return "nd"; case 3: return "rd"; default: return "th"; }
	}
	public static string Capitalize(string s)
	{	return string.IsNullOrEmpty(s) ? s : char.ToUpper(s[0]) + s.Substring(1);	}
	public static string GenericToString(object value)
	{	return Convert.ToString(value, inv) ?? string.Empty;	}

	// lenient: 0 for what doesn't parse
	public static int ParseInt(string s)
	{	int r; return int.TryParse(s == null ? null : s.Trim(), NumberStyles.Integer, inv, out r) ? r : 0;	}
	public static float ParseFloat(string s)
	{	float r; return float.TryParse(s == null ? null : s.Trim(), NumberStyles.Float, inv, out r) ? r : 0f;	}

	// lower-case hex MD5 of the UTF-8 bytes
	public static string Md5Sum(string s)
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(s ?? string.Empty));
		var sb = new StringBuilder(32);
		// x2 writes two lower-case digits per byte, 32 characters for MD5's 16 bytes.
		foreach (byte b in hash)	sb.Append(b.ToString("x2"));
		return sb.ToString();
	}

	// adds to the int stored at key (0 if none)
	public static void HashtableAddTo(Hashtable table, object key, int add)
	{	table[key] = (table[key] is int ? (int)table[key] : 0) + add;	}

	// removes nulls and destroyed objects
	public static void ClearArrayListNulls(ArrayList list)
	{
		// Runs backward so RemoveAt doesn't shift entries not yet visited. The cast matters
		// because only UnityEngine.Object's == treats destroyed objects as null.
		for (int i = list.Count - 1; i >= 0; i--)
			if (list[i] == null || (list[i] is UnityEngine.Object && (UnityEngine.Object)list[i] == null))	list.RemoveAt(i);
	}
	// Fisher-Yates with UnityEngine.Random, so a seed repeats
	public static void ShuffleArray(IList list)
	{
		// int Range excludes its max, so i + 1 lets j equal i.
		for (int i = list.Count - 1; i > 0; i--)
		{	int j = UnityEngine.Random.Range(0, i + 1);	object t = list[i];	list[i] = list[j];	list[j] = t;	}
	}
	public static void ShuffleArrayList(ArrayList list)
	{	ShuffleArray(list);	}

	// degrees from a to b about axis n, signed
	public static float AngleSigned(Vector3 a, Vector3 b, Vector3 n)
	{	return Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(a, b)), Vector3.Dot(a, b)) * Mathf.Rad2Deg;	}
	// distance along the ray to the plane dot(normal, p) + distance = 0 (0 if parallel)
	public static float DistanceRayPlane(Ray ray, Vector3 normal, float distance)
	{
		float d = Vector3.Dot(ray.direction, normal);
		// A negative result means the plane lies behind the ray origin.
		return Mathf.Abs(d) < 1e-6f ? 0 : -(Vector3.Dot(ray.origin, normal) + distance) / d;
	}
	public static bool MaskContainsLayer(LayerMask mask, int layer)
	{	return ((mask.value >> layer) & 1) != 0;	}
	public static Rect RectCentered(float width, float height)
	{	return new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);	}
	/// <summary>
	/// The parent is set first so the zeroed localPosition is relative to it.
	/// </summary>
	public static void SetParentAndPosition(Transform child, Transform parent)
	{	child.parent = parent;	child.localPosition = Vector3.zero;	}
}
