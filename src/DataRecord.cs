/*
 * Holds one named statistic as three float slots, one per EnumRecordScope, read and written by the
 * scope's index and formatted for display by its EnumRecordType. Every scoped accessor checks the
 * scope against values and logs an error when it is out of range. In that case the getters and
 * AddToValue return 0, and SetValue changes nothing.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class DataRecord
{
	public string name;

	public EnumRecordType type;

	public bool lowIsBetter;

	/// <summary>
	/// One slot per scope, indexed by the scope's integer value; the constructor allocates three.
	/// </summary>
	public float[] values;

	public DataRecord()
	{
		this.name = string.Empty;
		this.type = EnumRecordType.Int;
		this.values = new float[3];
	}

	/// <summary>
	/// Int shows group separators and no decimals, so 1234.6 becomes "1,235"; Float and Distance
	/// keep two decimals, and Distance adds "m". Time goes through Helpers.FormatTime. Any other
	/// type returns an empty string.
	/// </summary>
	public virtual string GetString(EnumRecordScope scope)
	{
		float value = this.GetValue(scope);
		string result = string.Empty;
		if (this.type == EnumRecordType.Int)
		{
			result = string.Format("{0:#,0}", value);
		}
		else if (this.type == EnumRecordType.Float)
		{
			result = string.Format("{0:0.00}", value);
		}
		else if (this.type == EnumRecordType.Time)
		{
			result = Helpers.FormatTime(value);
		}
		else if (this.type == EnumRecordType.Distance)
		{
			result = string.Format("{0:0.00}m", value);
		}
		return result;
	}

	public virtual void SetValue(EnumRecordScope scope, float value)
	{
		if ((int)scope < this.values.Length)
		{
			this.values[(int)scope] = value;
			return;
		}
		Debug.LogError("DataRecord.SetValue() out of range on " + this.name + ", Scope: " + scope);
	}

	public virtual float GetValue()
	{
		return this.GetValue(EnumRecordScope.Level);
	}

	public virtual float GetValue(EnumRecordScope scope)
	{
		if ((int)scope < this.values.Length)
		{
			return this.values[(int)scope];
		}
		Debug.LogError("DataRecord.GetValue() out of range on " + this.name + ", Scope: " + scope);
		return 0f;
	}

	public virtual float GetLevel()
	{
		return this.GetValue(EnumRecordScope.Level);
	}

	public virtual float GetGame()
	{
		return this.GetValue(EnumRecordScope.Game);
	}

	public virtual float GetGlobal()
	{
		return this.GetValue(EnumRecordScope.Global);
	}

	/// <summary>
	/// Returns the updated value, e.g. 3 plus 2 gives 5. An out-of-range scope returns 0 and leaves
	/// values unchanged.
	/// </summary>
	public virtual float AddToValue(EnumRecordScope scope, float add)
	{
		if ((int)scope < this.values.Length)
		{
			this.values[(int)scope] = this.values[(int)scope] + add;
			return this.values[(int)scope];
		}
		Debug.LogError("DataRecord.AddToValue() out of range on " + this.name + ", Scope: " + scope);
		return 0f;
	}
}
