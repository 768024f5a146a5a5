// Stand-in for the iTween tweening library: written from the game's calls, not iTween's code.
using System;
using System.Collections;
using UnityEngine;

// A MoveTo tween is an iTween component on the moved object; it removes itself when done.
public class iTween : MonoBehaviour
{
	float delay, time = 1, elapsed; string ease = "easeOutExpo"; bool started;
	float?[] to = new float?[3]; Vector3 from;

	// args: x / y / z (world position), time (s), delay (s), easetype (name)
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tw = (iTween)target.AddComponent(typeof(iTween));
		string[] axes = { "x", "y", "z" };
		for (int i = 0; i < 3; i++) if (args.ContainsKey(axes[i])) tw.to[i] = Convert.ToSingle(args[axes[i]]);
		if (args.ContainsKey("time")) tw.time = Convert.ToSingle(args["time"]);
		if (args.ContainsKey("delay")) tw.delay = Convert.ToSingle(args["delay"]);
		if (args.ContainsKey("easetype")) tw.ease = args["easetype"].ToString();
	}

	static float Ease(string name, float t)
	{
		switch (name)
		{
			case "linear": return t;
			case "spring": return 1 - Mathf.Cos(t * Mathf.PI * 2.5f) * Mathf.Exp(-6 * t);	// overshoots, settles on 1
			case "easeOutCubic": return 1 - (1 - t) * (1 - t) * (1 - t);
			case "easeOutExpo": return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
			default: Debug.LogWarning("iTween: unknown easetype " + name); return t;
		}
	}

	public void Update()
	{
		if (delay > 0) { delay -= Time.deltaTime; if (delay > 0) return; }
		if (!started) { started = true; from = transform.position; }
		elapsed += Time.deltaTime;
		float k = time > 0 && elapsed < time ? Ease(ease, elapsed / time) : 1;
		Vector3 p = transform.position;
		if (to[0].HasValue) p.x = from.x + (to[0].Value - from.x) * k;
		if (to[1].HasValue) p.y = from.y + (to[1].Value - from.y) * k;
		if (to[2].HasValue) p.z = from.z + (to[2].Value - from.z) * k;
		transform.position = p;
		if (elapsed >= time) Destroy(this);
	}

	public static void PutOnPath(GameObject target, Transform[] path, float percent) { target.transform.position = PointOnPath(path, percent); }
	public static Vector3 PointOnPath(Transform[] path, float percent)
	{
		Vector3[] pts = new Vector3[path.Length];
		for (int i = 0; i < pts.Length; i++) pts[i] = path[i].position;
		return PointOnPath(pts, percent);
	}

	// A point on the Catmull-Rom spline through the points, each span an equal share of 0..1 (clamped).
	// A path whose ends meet is treated as a loop; open ends are extended straight.
	static Vector3 PointOnPath(Vector3[] p, float percent)
	{
		int n = p.Length;
		if (n == 0) return Vector3.zero;
		if (n == 1) return p[0];
		bool closed = n > 2 && p[0] == p[n - 1];
		int spans = n - 1;
		float u = Mathf.Clamp01(percent) * spans;
		int i = Mathf.Min((int)u, spans - 1);
		float t = u - i;
		Vector3 a = i > 0 ? p[i - 1] : closed ? p[n - 2] : 2 * p[0] - p[1];
		Vector3 d = i + 2 < n ? p[i + 2] : closed ? p[1] : 2 * p[n - 1] - p[n - 2];
		Vector3 b = p[i], c = p[i + 1];
		return 0.5f * (2 * b + (c - a) * t + (2 * a - 5 * b + 4 * c - d) * t * t + (3 * b - a - 3 * c + d) * t * t * t);
	}
}
