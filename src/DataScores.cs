/*
 * Accumulates score events into a running total and three Hashtable breakdowns: by type, by the
 * combined "type-variant" key, and by type then variant. Every event is also kept in scoreEvents.
 * AddEvent updates all of these together, and the total is mirrored in lastUpdate through
 * Evvivan.TextFlip. CheckTotals requires total, that mirror and a fresh sum of scoreEvents to
 * agree. Display lists are built from the breakdowns, with labels and format taken from the
 * ScoreKeeper passed to the constructor.
 */
using System;
using System.Collections;
using System.Globalization;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DataScores
{
	public int total;

	/// <summary>
	/// Second copy of the total, stored as text transformed by Evvivan.TextFlip; only UpdateTotal
	/// writes it and only CheckTotals reads it.
	/// </summary>
	private string lastUpdate;

	public float time;

	public Hashtable byType;

	public Hashtable byTypeAndVariant;

	public Hashtable byTypeThenVariant;

	public ArrayList scoreEvents;

	[HideInInspector]
	public ScoreKeeper keeper;

	public DataScores(ScoreKeeper keeper)
	{
		this.keeper = keeper;
		this.lastUpdate = "n";
		this.byType = new Hashtable();
		this.byTypeAndVariant = new Hashtable();
		this.byTypeThenVariant = new Hashtable();
		this.scoreEvents = new ArrayList();
	}

	public virtual void AddEvent(DataScoreEvent @event)
	{
		this.UpdateTotal(@event.points);
		Helpers.HashtableAddTo(this.byType, @event.type, @event.points);
		Helpers.HashtableAddTo(this.byTypeAndVariant, @event.typeVariant, @event.points);
		// Creates the inner per-variant table the first time a type is seen, so the add below
		// always has a table to write to.
		if (!RuntimeServices.ToBool(this.byTypeThenVariant[@event.type]))
		{
			this.byTypeThenVariant[@event.type] = new Hashtable();
		}
		object obj = this.byTypeThenVariant[@event.type];
		if (!(obj is Hashtable))
		{
			obj = RuntimeServices.Coerce(obj, typeof(Hashtable));
		}
		Helpers.HashtableAddTo((Hashtable)obj, @event.variant, @event.points);
		this.scoreEvents.Add(@event);
	}

	/// <summary>
	/// Updates both total and the mirrored string: unflip the mirror, parse it as an invariant
	/// integer, add the points, then format and flip it back. A null mirror is first reset to its
	/// constructor value.
	/// </summary>
	private void UpdateTotal(int points)
	{
		this.total += points;
		if (this.lastUpdate == null)
		{
			this.lastUpdate = "n";
		}
		int num = int.Parse(Evvivan.TextFlip(this.lastUpdate), CultureInfo.InvariantCulture.NumberFormat);
		num += points;
		this.lastUpdate = Evvivan.TextFlip(num.ToString(CultureInfo.InvariantCulture.NumberFormat));
	}

	/// <summary>
	/// True only when total, the decoded mirror and the recomputed sum of scoreEvents all match, so
	/// changing any one stored figure alone makes it fail.
	/// </summary>
	public virtual bool CheckTotals()
	{
		int num = int.Parse(Evvivan.TextFlip(this.lastUpdate), CultureInfo.InvariantCulture.NumberFormat);
		return this.total == num && num == this.CalculateTotal();
	}

	public virtual int CalculateTotal()
	{
		int num = 0;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.scoreEvents);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is DataScoreEvent))
			{
				current = RuntimeServices.Coerce(current, typeof(DataScoreEvent));
			}
			DataScoreEvent dataScoreEvent = (DataScoreEvent)current;
			num += dataScoreEvent.points;
			UnityRuntimeServices.Update(enumerator, dataScoreEvent);
		}
		return num;
	}

	/// <summary>
	/// Returns 0 instead of total whenever CheckTotals fails.
	/// </summary>
	public virtual int GetTotalSafe()
	{
		if (!this.CheckTotals())
		{
			return 0;
		}
		return this.total;
	}

	/// <summary>
	/// A type that has no entry gives 0.
	/// </summary>
	public virtual int GetScoreForType(string type)
	{
		if (RuntimeServices.ToBool(this.byType[type]))
		{
			return RuntimeServices.UnboxInt32(this.byType[type]);
		}
		return 0;
	}

	/// <summary>
	/// A filter of 0 keeps every type, -1 keeps only negative totals, 1 keeps only totals of zero
	/// or more, and any other value keeps none. For example, with filter -1 a type worth 5 points
	/// reaches the continue, while one worth -3 points is added.
	/// </summary>
	public virtual ScoreDisplayList GetTypesDisplay(int filter)
	{
		ScoreDisplayList scoreDisplayList = new ScoreDisplayList();
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.byType.Keys);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is string))
			{
				current = RuntimeServices.Coerce(current, typeof(string));
			}
			string type = (string)current;
			int points = RuntimeServices.UnboxInt32(this.byType[type]);
			UnityRuntimeServices.Update(enumerator, type);
			if (filter != 0 && (filter != -1 || points >= 0) && (filter != 1 || points < 0))
			{
				continue;
			}
			scoreDisplayList.Add(new ScoreDisplay(points, this.keeper.GetDescription(type), this.keeper.GetExtraText(type), this.keeper.defaultFormat));
			UnityRuntimeServices.Update(enumerator, type);
		}
		return scoreDisplayList;
	}

	/// <summary>
	/// Uses the same filter rules as GetTypesDisplay, but over the variants of one type. The null
	/// check skips the loop when that type has no variant table, which returns an empty list.
	/// </summary>
	public virtual ScoreDisplayList GetVariantsDisplay(string type, int filter)
	{
		ScoreDisplayList scoreDisplayList = new ScoreDisplayList();
		object obj = this.byTypeThenVariant[type];
		if (!(obj is Hashtable))
		{
			obj = RuntimeServices.Coerce(obj, typeof(Hashtable));
		}
		Hashtable hashtable = (Hashtable)obj;
		if (hashtable != null)
		{
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(hashtable.Keys);
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				if (!(current is string))
				{
					current = RuntimeServices.Coerce(current, typeof(string));
				}
				string variant = (string)current;
				int points = RuntimeServices.UnboxInt32(hashtable[variant]);
				UnityRuntimeServices.Update(enumerator, variant);
				if (filter != 0 && (filter != -1 || points >= 0) && (filter != 1 || points < 0))
				{
					continue;
				}
				scoreDisplayList.Add(new ScoreDisplay(points, this.keeper.GetDescription(type, variant), this.keeper.GetExtraText(type, variant), this.keeper.defaultFormat));
				UnityRuntimeServices.Update(enumerator, variant);
			}
		}
		return scoreDisplayList;
	}

	/// <summary>
	/// Writes to DebugWatch, between Begin and End, the event count and the entry counts of two
	/// tables, followed by every per-type total and every per-"type-variant" total.
	/// </summary>
	public virtual void ShowDebug(string header)
	{
		DebugWatch.Begin(header);
		// Recreates a missing event list so the count below can be read.
		if (this.scoreEvents == null)
		{
			this.scoreEvents = new ArrayList();
		}
		DebugWatch.Add("Count Events", this.scoreEvents.Count);
		DebugWatch.Add("Count Types", this.byType.Count);
		DebugWatch.Add("Count Variants", this.byTypeThenVariant.Count);
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.byType);
		while (enumerator.MoveNext())
		{
			DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
			object key = dictionaryEntry.Key;
			if (!(key is string))
			{
				key = RuntimeServices.Coerce(key, typeof(string));
			}
			string type = (string)key;
			UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			int points = RuntimeServices.UnboxInt32(dictionaryEntry.Value);
			UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			DebugWatch.Add(type, points);
		}
		IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(this.byTypeAndVariant);
		while (enumerator2.MoveNext())
		{
			DictionaryEntry dictionaryEntry2 = (DictionaryEntry)enumerator2.Current;
			object key2 = dictionaryEntry2.Key;
			if (!(key2 is string))
			{
				key2 = RuntimeServices.Coerce(key2, typeof(string));
			}
			string typeAndVariant = (string)key2;
			UnityRuntimeServices.Update(enumerator2, dictionaryEntry2);
			int variantPoints = RuntimeServices.UnboxInt32(dictionaryEntry2.Value);
			UnityRuntimeServices.Update(enumerator2, dictionaryEntry2);
			DebugWatch.Add(typeAndVariant, variantPoints);
		}
		DebugWatch.End();
	}
}
