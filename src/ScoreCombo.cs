/*
 * Holds the tuning and live state of one combo type: a count, a timer clamped to maxTime and the
 * events that built the combo. The getters scale the configured magnifiers by the current count,
 * and Reset clears the count, timer and events together.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ScoreCombo
{
	public string type;

	public string name;

	public Color color;

	public float timeIncrease;

	public float maxTime;

	public float maxDisplay;

	public float influenceOthers;

	public float influencedByOthers;

	public int degradeLow;

	public int degradeHigh;

	public float magnifierSame;

	public float magnifierToOthers;

	public float magnifierFromOthers;

	public float magnifierPow;

	[HideInInspector]
	public float currentTime;

	[HideInInspector]
	public int currentCombo;

	[HideInInspector]
	public ArrayList events;

	public ScoreCombo()
	{
		this.color = Color.white;
		this.timeIncrease = 2f;
		this.maxTime = 8f;
		this.maxDisplay = 3f;
		this.influenceOthers = 1f;
		this.influencedByOthers = 0.25f;
		this.degradeLow = 4;
		this.degradeHigh = 10;
		this.magnifierSame = 0.75f;
		this.magnifierToOthers = 0.25f;
		this.magnifierFromOthers = 1f;
		this.magnifierPow = 0.7f;
		this.events = new ArrayList();
	}

	/// <summary>
	/// Scales the base timeIncrease by Helpers.PercentInRange of currentCombo, with degradeHigh and
	/// degradeLow as its range arguments.
	/// </summary>
	public virtual float GetTimeIncrease()
	{
		return this.timeIncrease * Helpers.PercentInRange(this.currentCombo, this.degradeHigh, this.degradeLow);
	}

	/// <summary>
	/// Grows linearly with the count; the default 0.75 at combo 4 gives 3.
	/// </summary>
	public virtual float GetMagnifierSame()
	{
		return this.magnifierSame * this.currentCombo;
	}

	public virtual float GetMagnifierToOthers()
	{
		return this.magnifierToOthers * this.currentCombo;
	}

	public virtual float GetMagnifierFromOthers()
	{
		return this.magnifierFromOthers;
	}

	/// <summary>
	/// Clamped between 0 and maxTime. At 7 with the default maximum of 8, adding 2 gives 8, and a
	/// large negative time gives 0.
	/// </summary>
	public virtual float AddTime(float time)
	{
		this.currentTime = Mathf.Clamp(this.currentTime + time, 0f, this.maxTime);
		return this.currentTime;
	}

	public virtual void AddEvent(DataScoreEvent @event)
	{
		this.events.Add(@event);
	}

	public virtual void Reset()
	{
		this.currentCombo = 0;
		this.currentTime = 0f;
		this.events = new ArrayList();
	}

	/// <summary>
	/// Returns null when the combo has no events yet.
	/// </summary>
	public virtual DataScoreEvent GetLastEvent()
	{
		if (this.events.Count == 0)
		{
			return null;
		}
		object obj = this.events[this.events.Count - 1];
		if (!(obj is DataScoreEvent))
		{
			obj = RuntimeServices.Coerce(obj, typeof(DataScoreEvent));
		}
		return (DataScoreEvent)obj;
	}

	public virtual void ShowDebug()
	{
		DebugWatch.Add("Combo " + type + ": Time", currentTime);
		DebugWatch.Add("Combo " + type + ": Current", currentCombo);
	}
}
