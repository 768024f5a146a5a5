/*
 * Keeps the game's DataRecord statistics as a persistent single instance, indexed by name in
 * lookup. It clears scopes when new-game and new-level messages arrive, loads the global scope
 * from an Evvivan profile and writes it back. AddTo and Save change every scope of a record at
 * once, and SerializeRecords flattens one scope of all records into a delimited string.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[AddComponentMenu("Library/Scoring/Record Keeper")]
[Serializable]
public class RecordKeeper : MonoBehaviour
{
	public DataRecord[] records;

	public Hashtable lookup;

	[NonSerialized]
	public static RecordKeeper instance;

	[NonSerialized]
	public static RecordKeeper use;

	public RecordKeeper()
	{
		this.lookup = new Hashtable();
	}

	public virtual void Awake()
	{
		// Only the first instance is kept; a duplicate destroys its GameObject before touching any
		// records.
		if (RecordKeeper.instance)
		{
			UnityEngine.Object.Destroy(this.gameObject);
			return;
		}
		RecordKeeper.instance = this;
		RecordKeeper.use = this;
		UnityEngine.Object.DontDestroyOnLoad(this);
		// When two records share a name, the later one ends up in lookup. Each record gets fresh
		// zeroed values, so any serialized values are dropped.
		foreach (DataRecord dataRecord in this.records)
		{
			this.lookup[dataRecord.name] = dataRecord;
			dataRecord.values = new float[3];
		}
	}

	public virtual void Start()
	{
		// Stops the duplicate that Awake destroyed from registering with Messenger.
		if (RecordKeeper.instance != this)
		{
			return;
		}
		Messenger.instance.Listen("evvivan", this);
		Messenger.instance.Listen("game", this);
	}

	public virtual void NewGame()
	{
		foreach (DataRecord dataRecord in this.records)
		{
			dataRecord.SetValue(EnumRecordScope.Game, 0);
		}
		// Clearing the game scope also clears the level scope; the global scope is untouched.
		this.NewLevel();
	}

	public virtual void NewLevel()
	{
		foreach (DataRecord dataRecord in this.records)
		{
			dataRecord.SetValue(EnumRecordScope.Level, 0f);
		}
	}

	public virtual DataRecord Get(string name)
	{
		return this.GetRecord(name);
	}

	public virtual float GetValue(string name, EnumRecordScope scope)
	{
		DataRecord record = this.GetRecord(name);
		if (record != null)
		{
			return record.GetValue(scope);
		}
		return 0f;
	}

	public virtual float GetValue(string name)
	{
		return this.GetValue(name, EnumRecordScope.Level);
	}

	/// <summary>
	/// Adds value to all three scopes at once. With the default of 1, a counter at 2, 10 and 50
	/// becomes 3, 11 and 51.
	/// </summary>
	public virtual DataRecord AddTo(string name, float value)
	{
		DataRecord record = this.GetRecord(name);
		if (record == null)
		{
			Debug.LogWarning("Unknown record: " + name);
			return null;
		}
		for (int i = 0; i < record.values.Length; i++)
		{
			record.values[i] += value;
		}
		return record;
	}

	public virtual DataRecord AddTo(string name)
	{
		return this.AddTo(name, 1f);
	}

	/// <summary>
	/// Writes value into each scope it beats and returns one plus the highest index replaced, or 0
	/// if none. With values 5, 10, 0 and a value of 8 where higher is better, slots 0 and 2 are
	/// replaced and 3 is returned. When lowIsBetter is set, a slot holding 0 counts as empty and is
	/// always replaced.
	/// </summary>
	public virtual int Save(string name, float value)
	{
		DataRecord record = this.GetRecord(name);
		if (record == null)
		{
			return 0;
		}
		int result = 0;
		if (record.lowIsBetter)
		{
			for (int i = 0; i < record.values.Length; i++)
			{
				if (value < record.values[i] || record.values[i] == 0f)
				{
					record.values[i] = value;
					result = i + 1;
				}
			}
		}
		else
		{
			for (int j = 0; j < record.values.Length; j++)
			{
				if (value > record.values[j])
				{
					record.values[j] = value;
					result = j + 1;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Each record adds name{*}formatted{*}raw{|}, so the string ends with a trailing {|}.
	/// </summary>
	public virtual string SerializeRecords(EnumRecordScope scope)
	{
		string serialized = string.Empty;
		foreach (DataRecord dataRecord in this.records)
		{
			serialized = serialized + dataRecord.name + "{*}" + dataRecord.GetString(scope) + "{*}" + Helpers.GenericToString(dataRecord.GetValue(scope)) + "{|}";
		}
		return serialized;
	}

	public virtual string SerializeRecords()
	{
		return this.SerializeRecords(EnumRecordScope.Game);
	}

	public virtual void _NewGame(MessageNewGame msg)
	{
		this.NewGame();
	}

	public virtual void _NewLevel(MessageNewLevel msg)
	{
		this.NewLevel();
	}

	public virtual void _EvvivanLogin(MessageEvvivanLogin msg)
	{
		foreach (DataRecord dataRecord in this.records)
		{
			if (dataRecord.type == EnumRecordType.Int)
			{
				dataRecord.SetValue(EnumRecordScope.Global, msg.profile.GetInt(dataRecord.name, 0));
			}
			else
			{
				dataRecord.SetValue(EnumRecordScope.Global, msg.profile.GetFloat(dataRecord.name, 0f));
			}
		}
	}

	public virtual void _EvvivanSaveProfile(MessageEvvivanSaveProfile msg)
	{
		foreach (DataRecord dataRecord in this.records)
		{
			if (dataRecord.type == EnumRecordType.Int)
			{
				// Int records are truncated by the cast, so 12.9 is stored as 12.
				msg.profile.SetInt(dataRecord.name, (int)dataRecord.GetValue(EnumRecordScope.Global));
			}
			else
			{
				msg.profile.SetFloat(dataRecord.name, dataRecord.GetValue(EnumRecordScope.Global));
			}
		}
	}

	/// <summary>
	/// A missing name logs a warning and returns null; the callers above check for that.
	/// </summary>
	private DataRecord GetRecord(string name)
	{
		object obj = this.lookup[name];
		if (!(obj is DataRecord))
		{
			obj = RuntimeServices.Coerce(obj, typeof(DataRecord));
		}
		DataRecord dataRecord = (DataRecord)obj;
		if (dataRecord != null)
		{
			return dataRecord;
		}
		Debug.LogWarning("StatKeeper unknown name in Get(): " + name, this);
		return null;
	}

	public virtual void Main()
	{
	}
}
