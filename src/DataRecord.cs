using System;
using System.Text;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class DataRecord
{
	public string name;

	public EnumRecordType type;

	public bool lowIsBetter;

	public float[] values;

	public DataRecord()
	{
		this.name = string.Empty;
		this.type = EnumRecordType.Int;
		this.values = new float[3];
	}

	public virtual string GetString(EnumRecordScope scope)
	{
		float value = this.GetValue(scope);
		string result = string.Empty;
		EnumRecordType enumRecordType = this.type;
		if (enumRecordType == EnumRecordType.Int)
		{
			result = string.Format("{0:#,0}", value);
		}
		else if (enumRecordType == EnumRecordType.Float)
		{
			result = string.Format("{0:0.00}", value);
		}
		else if (enumRecordType == EnumRecordType.Time)
		{
			result = Helpers.FormatTime(value);
		}
		else if (enumRecordType == EnumRecordType.Distance)
		{
			result = string.Format("{0:0.00}m", value);
		}
		return result;
	}

	public virtual void SetValue(EnumRecordScope scope, float value)
	{
		if ((int)scope < ((Array)this.values).Length)
		{
			this.values[(int)scope] = value;
			return;
		}
		Debug.LogError(new StringBuilder().Append("DataRecord.SetValue() out of range on ").Append(this.name).Append(", Scope: ")
			.Append(scope)
			.ToString());
	}

	public virtual float GetValue()
	{
		return this.GetValue(EnumRecordScope.Level);
	}

	public virtual float GetValue(EnumRecordScope scope)
	{
		if ((int)scope < ((Array)this.values).Length)
		{
			return this.values[(int)scope];
		}
		Debug.LogError(new StringBuilder().Append("DataRecord.GetValue() out of range on ").Append(this.name).Append(", Scope: ")
			.Append(scope)
			.ToString());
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

	public virtual float AddToValue(EnumRecordScope scope, float add)
	{
		if ((int)scope < ((Array)this.values).Length)
		{
			this.values[(int)scope] = this.values[(int)scope] + add;
			return this.values[(int)scope];
		}
		Debug.LogError(new StringBuilder().Append("DataRecord.AddToValue() out of range on ").Append(this.name).Append(", Scope: ")
			.Append(scope)
			.ToString());
		return 0f;
	}
}
