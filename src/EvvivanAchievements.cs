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
		return;
	}
	
	public virtual void Start()
	{
		if ("debug".Equals(Evvivan.instance.profile.hash))
		{
			LoadAchievements(string.Empty);
		}
		return;
	}
	
	public virtual IEnumerator Did(int id)
	{
		if (Global.instance.debug)
		{
			Debug.Log("Completed achievement " + id, this);
		}
		if (false == loaded || false == Evvivan.instance.profile.online)
		{
			yield break;
		}
		if (Global.use.isSandbox)
		{
			yield break;
		}
		if (false == status.Contains(id))
		{
			status[id] = 0;
		}
		if (RuntimeServices.EqualityOperator(status[id], 0))
		{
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
		if (false == string.IsNullOrEmpty(download.error))
		{
			yield break;
		}
		GameObject go = new GameObject("achievement popup");
		EvvivanAchievementPopup popup = (EvvivanAchievementPopup)go.AddComponent(typeof(EvvivanAchievementPopup));
		popup.texture = download.texture;
		popup.achievement = name;
		popup.description = description;
		popup.points = points;
		yield break;
	}
	
	public virtual void LoadAchievements(string data)
	{
		status = new Hashtable();
		string[] statuses = data.Split("|"[0]);
		foreach (string uas in statuses)
		{
			string[] keyval = uas.Split(":"[0]);
			if (RuntimeServices.EqualityOperator(keyval.Length, 2))
			{
				int key = int.Parse(keyval[0], NumberFormatInfo.InvariantInfo);
				int val = int.Parse(keyval[1], NumberFormatInfo.InvariantInfo);
				status[key] = val;
			}
		}
		loaded = true;
		return;
	}
	
	public virtual string SaveAchievements()
	{
		string text = string.Empty;
		foreach (int s in status.Keys)
		{
			text = text + (s + ":" + status[s]) + "|";
		}
		return text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
	}
	
	public virtual void Main()
	{
		return;
	}
}
