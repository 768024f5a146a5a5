/*
 * Holds labelled score values with a preformatted string, plus a list that sorts them in an
 * ArrayList. Each ScoreDisplay formats its raw value once at construction. The list re-bakes its
 * typed array after every add, sort or shuffle, so both keep the same order, and it keeps a
 * running total of added values.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class ScoreDisplay
{
	public float rawValue;
	public string score;
	public string name;
	public string text;
	//Initializing
	public ScoreDisplay(float value, string name, string text, ScoreDisplayFormat format)
	{	Initialize(value,name,text,format);	}
	public ScoreDisplay(float value, string name)
	{	Initialize(value,name,string.Empty,ScoreDisplayFormat.Default);	}
	public ScoreDisplay(float value, string name, string text)
	{	Initialize(value,name,text,ScoreDisplayFormat.Default);	}
	private void Initialize(float value, string name, string text, ScoreDisplayFormat format)
	{
		rawValue		= value;
		this.name		= name;
		this.text		= text;
		FormatScore(format);
	}
	//Format
	public virtual void FormatScore(ScoreDisplayFormat format)
	{
		// Default maps to Commas, so the shorter constructors give thousands-separated whole
		// numbers, e.g. 1234567.8 becomes "1,234,568"; a format matching no branch leaves score as
		// it was.
		if (format == ScoreDisplayFormat.Default)			format = ScoreDisplayFormat.Commas;
		if (format == ScoreDisplayFormat.Commas)		{	score = string.Format("{0:#,0}",rawValue);				}
		else if (format == ScoreDisplayFormat.Money)	{	score = Helpers.FormatMoney(rawValue);					}
		else if (format == ScoreDisplayFormat.Time)		{	score = Helpers.FormatTime(rawValue);					}
		else if (format == ScoreDisplayFormat.Percent)	{	score = string.Format("{0:0.00}%",rawValue*100);		}
	}
}


[System.Serializable]
public class SortScoreDisplayValue : IComparer
{
	public virtual int Compare(object a, object b)
	{
		ScoreDisplay aDisplay = (a as ScoreDisplay);
		ScoreDisplay bDisplay = (b as ScoreDisplay);
		// Sorts by descending rawValue: the larger value returns -1 and comes first, and equal
		// values tie.
		return (aDisplay.rawValue>bDisplay.rawValue) ? -1 : (aDisplay.rawValue<bDisplay.rawValue) ? 1 : 0;
	}
}

[System.Serializable]
public class SortScoreDisplayName : IComparer
{
	private bool ascending;
	public SortScoreDisplayName(bool ascending)
	{	this.ascending = ascending;	}
	public virtual int Compare(object a, object b)
	{
		ScoreDisplay aDisplay = (a as ScoreDisplay);
		ScoreDisplay bDisplay = (b as ScoreDisplay);
		// Descending order comes from swapping the operands, not from negating the result.
		return (ascending) ? (aDisplay.name.CompareTo(bDisplay.name)) : (bDisplay.name.CompareTo(aDisplay.name));
	}
}

[System.Serializable]
public class ScoreDisplayList
{
	public ScoreDisplay[] displays;
	public ArrayList array;
	/// <summary>
	/// Running sum of every added rawValue; sorting and shuffling leave it unchanged.
	/// </summary>
	public float total;
	public ScoreDisplayList()
	{
		displays = new ScoreDisplay[0];
		array = new ArrayList();
	}
	public virtual void Add(ScoreDisplay display)
	{	array.Add(display);		BakeArray();	total += display.rawValue;	}
	private void BakeArray()
	{	displays = (array.ToArray(typeof(ScoreDisplay)) as ScoreDisplay[]);		}
	public virtual void SortByValue(bool ascending)
	{	array.Sort(new SortScoreDisplayValue()); if (ascending)	array.Reverse();	BakeArray();	}
	public virtual void SortByValue()
	{	SortByValue(false);	}
	public virtual void SortByName(bool ascending)
	{	array.Sort(new SortScoreDisplayName(ascending));	BakeArray();	}
	public virtual void SortByName()
	{	SortByName(true);	}
	public virtual void Shuffle()
	{	Helpers.ShuffleArrayList(array);	BakeArray();	}
}
