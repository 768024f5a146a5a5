using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class EvvivanForm
{
	public Hashtable variables;
	
	public Hashtable binaryData;
	
	public WWW www;
	
	public EvvivanForm(int dontUseDirectly)
	{
		variables = new Hashtable();
		binaryData = new Hashtable();
	}
	
	public virtual void AddBinaryData(string key, byte[] bytes, string filename, string mimeType)
	{
		binaryData[key] = new EvvivanBinaryData(key, bytes, filename, mimeType);
	}
	
	public virtual void AddField(string key, string value)
	{
		variables[key] = value;
	}
	
	public virtual void AddField(string key, bool value)
	{
		// Booleans are sent as '1' or '0', and numbers use invariant culture, so 2.5f is sent as
		// '2.5' in any locale.
		variables[key] = value ? "1" : "0";
	}
	
	public virtual void AddField(string key, int value)
	{
		variables[key] = value.ToString(NumberFormatInfo.InvariantInfo);
	}
	
	public virtual void AddField(string key, float value)
	{
		variables[key] = value.ToString(NumberFormatInfo.InvariantInfo);
	}
	
	public virtual void AddObject(string key, object obj)
	{
		// Flattens the public fields of obj into fields named key[field], so key 'p' with field
		// 'score' gives 'p[score]'. Nulls become 'NULL', bools 1 or 0, and enums their int value.
		Type type = UnityRuntimeServices.GetTypeOf(obj);
		FieldInfo[] fields = type.GetFields();
		foreach (FieldInfo nfi in fields)
		{
			object value = !RuntimeServices.EqualityOperator(nfi.GetValue(obj), null) ? nfi.GetValue(obj) : "NULL";
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetTypeOf(value), typeof(bool)))
			{
				value = RuntimeServices.ToBool(value) ? 1 : 0;
			}
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetTypeOf(value).BaseType, typeof(Enum)))
			{
				value = RuntimeServices.UnboxInt32(value);
			}
			AddField(string.Format("{0}[{1}]", key, nfi.Name), Helpers.GenericToString(value));
		}
	}
	
	public virtual WWWForm GetForm()
	{
		WWWForm form = new WWWForm();
		string str = string.Empty;
		System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(variables.Keys);
		while (enumerator.MoveNext())
		{
			object obj = enumerator.Current;
			string key = (string)RuntimeServices.Coerce(obj, typeof(string));
			object obj2 = variables[key];
			string value = (string)RuntimeServices.Coerce(obj2, typeof(string));
			UnityRuntimeServices.Update(enumerator, key);
			// str collects the unflipped values in the Hashtable's enumeration order, and it is
			// hashed below into the systime field.
			str = str + variables[key];
			UnityRuntimeServices.Update(enumerator, key);
			if (Evvivan.encrypt)
			{
				form.AddField(key, Evvivan.TextFlip(value));
				UnityRuntimeServices.Update(enumerator, key);
			}
			else
			{
				form.AddField(key, value);
				UnityRuntimeServices.Update(enumerator, key);
			}
		}
		// type is 2 when values are flipped and 1 when they are sent as given.
		form.AddField("type", Evvivan.encrypt ? 2 : 1);
		form.AddField("systime", Helpers.Md5Sum(string.Empty + str + "FORM_SALT_PLACEHOLDER"));
		System.Collections.IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(binaryData.Keys);
		while (enumerator2.MoveNext())
		{
			object obj3 = enumerator2.Current;
			string key2 = (string)RuntimeServices.Coerce(obj3, typeof(string));
			object obj4 = binaryData[key2];
			EvvivanBinaryData entry = (EvvivanBinaryData)RuntimeServices.Coerce(obj4, typeof(EvvivanBinaryData));
			UnityRuntimeServices.Update(enumerator2, key2);
			form.AddBinaryData(entry.fieldName, entry.bytes, entry.fileName, entry.mimeType);
		}
		// binaryDataCount is added only when at least one file is attached.
		if (0 < binaryData.Count)
		{
			form.AddField("binaryDataCount", binaryData.Count);
		}
		return form;
	}
	
	public virtual WWW Submit(string script)
	{
		www = new WWW(Evvivan.GetBackURL(script + ".php"), GetForm());
		return www;
	}
	
	public virtual string GetData()
	{
		if (!www.isDone)
		{
			Debug.LogWarning("Tried to do GetData() on EvvivanForm before submission.");
			return string.Empty;
		}
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogWarning("Tried to do GetData() on errored EvvivanForm");
			return string.Empty;
		}
		return Evvivan.TextRead(www.text);
	}
	
	public virtual string[] GetLines()
	{
		return GetData().Split('\n');
	}
	
	public virtual int GetLineAsInt(int lineNumber)
	{
		// Returns -1 both for a missing line, since GetLine gives '', and for text that is not an
		// integer.
		int lineAsInt = -1;
		string lineStr = GetLine(lineNumber);
		try
		{
			lineAsInt = int.Parse(lineStr, NumberFormatInfo.InvariantInfo);
		}
		catch (Exception)
		{
			lineAsInt = -1;
			Debug.LogWarning("Int parse error on: " + lineStr);
		}
		return lineAsInt;
	}
	
	public virtual float GetLineAsFloat(int lineNumber)
	{
		float lineAsFloat = -1;
		string lineStr = GetLine(lineNumber);
		try
		{
			lineAsFloat = float.Parse(lineStr, NumberFormatInfo.InvariantInfo);
		}
		catch (Exception)
		{
			lineAsFloat = -1;
			Debug.LogWarning("Float parse error on: " + lineStr);
		}
		return lineAsFloat;
	}
	
	public virtual string GetLine(int lineNumber)
	{
		string[] lines = GetLines();
		if (lineNumber >= lines.Length)
		{
			Debug.LogWarning("Evvivan.GetLine() on non-existent line: " + lineNumber);
			return string.Empty;
		}
		return lines[lineNumber];
	}
	
	public virtual bool OK()
	{
		return GetLines()[0].Equals("1");
	}
	
	public virtual bool NotOK()
	{
		return GetLines()[0].Equals("-1");
	}
	
	public virtual string Error()
	{
		string error = GetLine(1);
		return string.IsNullOrEmpty(error) ? "Generic error." : error;
	}
	
	public virtual void DebugInfo()
	{
		string output = string.Empty;
		output = output + "VARIABLES\n";
		System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(variables);
		DictionaryEntry entry;
		while (enumerator.MoveNext())
		{
			entry = (DictionaryEntry)enumerator.Current;
			output = output + (entry.Key + " : " + entry.Value) + "\n";
		}
		// The reply is appended only once the request has finished, and FLIPPED shows it passed
		// through TextFlip.
		if (null != www && www.isDone)
		{
			output = output + ("RESPONSE:\n" + www.text);
			output = output + ("FLIPPED:\n" + Evvivan.TextFlip(www.text));
		}
		Debug.Log(output);
	}
}
