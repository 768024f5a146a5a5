// Stand-in for the Unity engine's player loop, time, coroutines and Invoke: frames of a fixed simulated step,
// run by the host (PlayerLoop.Frame) or a test. Written from the game's calls, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime, time, timeScale = 1, realtimeSinceStartup, fixedDeltaTime = 0.02f;
		public static int frameCount;
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// A fixed true: every operation here counts as finished at once, whereas in Unity isDone
		/// stays false until the operation completes.
		/// </summary>
		public bool isDone = true;
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal object waitFor;
		internal float resumeAt;
		internal bool done;
	}

	public static class PlayerLoop
	{
		// The simulated length of one frame in seconds (unscaled).
		public static float frameTime = 0.02f;
		internal static bool loading;
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }
		internal static List<Invocation> invokes = new List<Invocation>();
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static string pendingLevel;
		static float fixedTime;

		public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }
		public static void Seconds(float seconds) { Frames(Mathf.CeilToInt(seconds / frameTime)); }
		public static void Frame()
		{
			LoadPending();	// a load asked for between frames happens as at the end of the frame that asked
			// Real time here moves by the simulated step each frame, unlike Unity, where
			// realtimeSinceStartup follows the wall clock.
			Time.realtimeSinceStartup += frameTime;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Starts();
			fixedTime += Time.deltaTime;
			// Fixed steps run here until all the accumulated time is used up, with no cap, whereas
			// Unity limits each frame's catch-up through Time.maximumDeltaTime.
			while (fixedTime >= Time.fixedDeltaTime && Time.deltaTime > 0)
			{
				fixedTime -= Time.fixedDeltaTime;
				float dt = Time.deltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Call("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				Resume(c => c.waitFor is WaitForFixedUpdate);
				Time.deltaTime = dt;
			}
			Physics.MouseEvents();
			Call("Update");
			foreach (Invocation i in invokes.ToArray())
				if (i.at <= Time.time && invokes.Contains(i))
				{
					if (i.repeat < 0) invokes.Remove(i); else i.at += Math.Max(i.repeat, 0.0001f);
					if (i.owner && i.owner.gameObject.activeInHierarchy) i.owner.Call(i.method);
				}
			Resume(c => c.waitFor is WaitForSeconds ? c.resumeAt <= Time.time : c.waitFor is WWW w ? w.isDone
				: c.waitFor is Coroutine o ? o.done : c.waitFor is AsyncOperation a ? a.isDone
				: !(c.waitFor is WaitForEndOfFrame || c.waitFor is WaitForFixedUpdate));
			Call("LateUpdate");
			Camera.Cull();
			Call("OnGUI", GUI.Reset);
			Resume(c => c.waitFor is WaitForEndOfFrame);
			foreach (var d in destroys.ToArray())
				if (d.Value <= Time.time) { destroys.Remove(d); d.Key.DestroyNow(); }
			LoadPending();
			Input.EndFrame();
			Time.frameCount++;
		}
		static void LoadPending() { if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadNow(level); } }
		// A UnityScript file's top-level code (its Main) runs just before its Start.
		static void Starts()
		{
			foreach (GameObject go in GameObject.all.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is Behaviour b && b.awoken && !b.started && b.enabled && !b.destroyed && go.activeInHierarchy)
					{ b.started = true; b.Call("Main"); b.Call("Start"); }
		}
		// The method on every running script; before each, what is given (OnGUI: the GUI's state, reset as Unity does for each script).
		internal static void Call(string method, Action before = null)
		{
			foreach (GameObject go in GameObject.all.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour b && b.started && b.enabled && !b.destroyed && go.activeInHierarchy) { before?.Invoke(); b.Call(method); }
		}
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
		{
			var c = new Coroutine { owner = owner, routine = routine, method = method };
			// A coroutine started on an inactive object here silently comes back finished, whereas
			// Unity logs an error saying the coroutine couldn't be started.
			if (owner && owner.gameObject.activeInHierarchy) { coroutines.Add(c); Step(c); } else c.done = true;
			return c;
		}
		static void Step(Coroutine c)
		{
			try
			{
				if (c.done || !c.owner || !c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { c.done = true; Debug.LogException(e); return; }
			object y = c.routine.Current;
			if (y is IEnumerator nested) y = Start(c.owner, nested, null);
			c.waitFor = y;
			if (y is WaitForSeconds s) c.resumeAt = Time.time + s.seconds;
		}
		static void Resume(Predicate<Coroutine> ready)
		{
			foreach (Coroutine c in coroutines.ToArray()) if (!c.done && ready(c)) Step(c);
			coroutines.RemoveAll(c => c.done);
		}
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{ invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time, repeat = repeat }); }
		internal static void ScheduleDestroy(Object obj, float t) { destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		internal static void LoadLevel(string name) { pendingLevel = name; }
		// Loads a level now: every object not kept by DontDestroyOnLoad goes, the level's builder makes its objects, then they wake.
		public static void LoadNow(string name)
		{
			if (!Application.levels.TryGetValue(name, out Action build))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in GameObject.all.ToArray()) if (go.transform.parent == null && !go.kept) go.DestroyNow();
			var before = new HashSet<GameObject>(GameObject.all);
			loading = true;
			try { build(); } finally { loading = false; }
			Application.loadedLevelName = name;
			Application.loadedLevel = Application.levelNames.IndexOf(name);
			foreach (GameObject go in GameObject.all.ToArray()) if (!before.Contains(go) && go.transform.parent == null) go.Awaken();
			foreach (GameObject go in GameObject.all.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour b && b.awoken && go.activeInHierarchy) b.Send("OnLevelWasLoaded", Application.loadedLevel);
		}
		// Ends everything, as a fresh start of the player: objects, coroutines, invokes, time and input.
		public static void Reset()
		{
			foreach (GameObject go in GameObject.all.ToArray()) if (go.transform.parent == null) go.DestroyNow();
			coroutines.Clear(); invokes.Clear(); destroys.Clear();
			pendingLevel = null; fixedTime = 0;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0; Time.timeScale = 1; Time.frameCount = 0;
			Input.Reset();
			PlayerPrefs.Reload();
		}
	}
}
