/*
 * Tracks which achievement ids the player has earned, reports new ones to the server and shows a
 * popup for each. One instance survives scene loads. status maps an id to 0 or 1: LoadAchievements
 * fills it from text such as '3:1|7:0', and SaveAchievements writes it back in the same form. Did
 * marks an id as 1 and submits it, then starts ShowAchievement from the reply lines, or puts the
 * id back to 0 if the reply is not OK.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[AddComponentMenu("Evvivan/Evvivan Achievements")]
public class EvvivanAchievements : MonoBehaviour
{
	public Hashtable status;
	
	public bool loaded = false;
	
	[HideInInspector]
	public int count = 0;
	
	[NonSerialized]
	public static EvvivanAchievements instance;
	
	public virtual void Awake()
	{
		if (null != instance)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;
			transform.parent = null;
			DontDestroyOnLoad(gameObject);
		}
	}
	
	public virtual void Start()
	{
		if ("debug".Equals(Evvivan.instance.profile.hash))
		{
			LoadAchievements(string.Empty);
		}
	}
	
	public virtual IEnumerator Did(int id)
	{
		if (Global.instance.debug)
		{
			Debug.Log("Completed achievement " + id, this);
		}
		// status stays null until LoadAchievements runs, so this guard must come before any
		// lookup.
		if (!loaded || !Evvivan.instance.profile.online)
		{
			yield break;
		}
		if (Global.use.isSandbox)
		{
			yield break;
		}
		if (!status.Contains(id))
		{
			status[id] = 0;
		}
		if (RuntimeServices.EqualityOperator(status[id], 0))
		{
			// Marked before the request, so a repeat call for the same id while the request waits
			// sends nothing; it is reset below on failure so a later call retries.
			status[id] = 1;
			EvvivanForm form = Evvivan.GetForm();
			form.AddField("hash", Evvivan.instance.profile.hash);
			form.AddField("id", string.Empty + id);
			yield return form.Submit("player_achievement");
			if (form.OK())
			{
				string[] lines = form.GetLines();
				StartCoroutine_Auto(ShowAchievement(id, int.Parse(lines[1], NumberFormatInfo.InvariantInfo), lines[2], lines[3]));
			}
			else
			{
				status[id] = 0;
			}
		}
	}
	
	public virtual void DidWithoutYield(int id)
	{
		StartCoroutine_Auto(Did(id));
	}
	
	public virtual IEnumerator ShowAchievement(int id, int points, string name, string description)
	{
		WWW download = new WWW(Evvivan.GetBaseURL(string.Format("img/achievements/64/{0}.jpg"
			, id)));
		yield return download;
		// A failed image download means no popup is shown.
		if (!string.IsNullOrEmpty(download.error))
		{
			yield break;
		}
		GameObject go = new GameObject("achievement popup");
		EvvivanAchievementPopup popup = (EvvivanAchievementPopup)go.AddComponent(typeof(EvvivanAchievementPopup));
		popup.texture = download.texture;
		popup.achievement = name;
		popup.description = description;
		popup.points = points;
	}
	
	public virtual void LoadAchievements(string data)
	{
		status = new Hashtable();
		string[] statuses = data.Split('|');
		foreach (string entry in statuses)
		{
			string[] keyval = entry.Split(':');
			if (keyval.Length == 2)
			{
				// Entries without exactly one colon, such as an empty string, are skipped, while a
				// non-numeric part throws.
				int key = int.Parse(keyval[0], NumberFormatInfo.InvariantInfo);
				int val = int.Parse(keyval[1], NumberFormatInfo.InvariantInfo);
				status[key] = val;
			}
		}
		loaded = true;
	}
	
	public virtual string SaveAchievements()
	{
		string serialized = string.Empty;
		foreach (int s in status.Keys)
		{
			serialized = serialized + (s + ":" + status[s]) + "|";
		}
		return serialized.Length > 0 ? serialized.Substring(0, serialized.Length - 1) : serialized;
	}
	
	public virtual void Main()
	{
	}
}
