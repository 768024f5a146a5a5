/*
 * Keeps a shared string key/value store of launch settings and player options, filled once per
 * run. On web players Awake reads it from the page URL query. On desktop players it reads a config
 * file beside the build, checks a hash over the order fields and records the result in dataOK. Set
 * writes to the store and then either posts the value to the server (web) or saves it to
 * PlayerPrefs (desktop). The Get methods read the store first and, outside the web player, fall
 * back to PlayerPrefs, giving an empty string or zero when nothing is found.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Evvivan/Evvivan Cookies")]
public class EvvivanCookies : MonoBehaviour
{
	[NonSerialized]
	public static Hashtable data = new Hashtable();
	
	[NonSerialized]
	public static bool dataOK = true;
	
	public virtual void Awake()
	{
		EvvivanCookies self_ = this;
		// The table is static, so data parsed by an earlier instance is kept and later instances
		// skip parsing.
		if (0 < data.Count)
		{
			return;
		}
		RuntimePlatform platform = Application.platform;
		if (platform == RuntimePlatform.OSXWebPlayer || platform == RuntimePlatform.WindowsWebPlayer)
		{
			self_.HandleWeb();
		}
		else if (platform == RuntimePlatform.OSXPlayer || platform == RuntimePlatform.WindowsPlayer)
		{
			self_.HandleStandalone();
		}
		return;
	}
	
	private void Parse(string input)
	{
		string text;
		string[] rows;
		try
		{
			// Input is base64 of UTF-8 text. Character 29 separates entries, and character 30
			// splits each entry into key and value. Entries without exactly one separator are
			// skipped, and a decode error is logged and leaves the stored data as it was.
			text = Encoding.UTF8.GetString(Convert.FromBase64String(input));
			rows = text.Split(Convert.ToChar(29));
			foreach (string uau in rows)
			{
				string[] cols = uau.Split(Convert.ToChar(30));
				if (RuntimeServices.EqualityOperator(cols.Length, 2))
				{
					if (Global.use.debug)
					{
						Debug.Log("Key: " + cols[0] + " , Value: " + cols[1]);
					}
					data[cols[0]] = cols[1];
				}
			}
		}
		catch (Exception exc)
		{
			Debug.LogWarning("EvvivanCookies failed to parse data: " + exc.ToString());
		}
		return;
	}
	
	private void HandleWeb()
	{
		EvvivanCookies self_ = this;
		// Only a URL with exactly one '?' is parsed, and the part after it is URL-unescaped before
		// decoding.
		string[] query = Application.absoluteURL.Split("?"[0]);
		if (RuntimeServices.EqualityOperator(query.Length, 2))
		{
			self_.Parse(WWW.UnEscapeURL(query[1]));
		}
		return;
	}
	
	private void HandleStandalone()
	{
		EvvivanCookies self_ = this;
		// Stays false unless the order check below passes.
		dataOK = false;
		string path = string.Empty;
		if (RuntimeServices.EqualityOperator(Application.platform, RuntimePlatform.WindowsPlayer))
		{
			path = Application.dataPath + "\\config.evvivan";
		}
		if (RuntimeServices.EqualityOperator(Application.platform, RuntimePlatform.OSXPlayer))
		{
			path = Application.dataPath + "/Data/config.evvivan";
		}
		if (RuntimeServices.EqualityOperator(Application.platform, RuntimePlatform.OSXEditor))
		{
			path = Application.dataPath + "/Build Structure/Autobuild/config.evvivan";
		}
		if (RuntimeServices.EqualityOperator(Application.platform, RuntimePlatform.WindowsEditor))
		{
			path = Application.dataPath + "\\Build Structure\\Autobuild\\config.evvivan";
		}
		StreamReader reader = new StreamReader(path);
		string text = reader.ReadToEnd();
		reader.Close();
		text = text.Trim();
		self_.Parse(WWW.UnEscapeURL(text));
		// orderTime must equal the Helpers.Md5Sum digest of orderHash, orderName, orderEmail and
		// orderID joined with a fixed suffix; if any of these fields is absent, dataOK stays
		// false.
		if (data.Contains("orderHash") && data.Contains("orderName") && data.Contains("orderEmail") && data.Contains("orderID"))
		{
			string secret = string.Empty + data["orderHash"] + data["orderName"] + data["orderEmail"] + data["orderID"];
			string dataCheck = Helpers.Md5Sum(secret + "ORDER_SALT_PLACEHOLDER");
			bool matches = data.Contains("orderTime") && RuntimeServices.EqualityOperator(data["orderTime"], dataCheck);
			if (Global.use.debug)
			{
				Debug.Log("Hash check: " + (matches ? "passed" : "failed"));
			}
			if (matches)
			{
				dataOK = true;
			}
		}
		// On first run, with no 'hash' saved in PlayerPrefs, the orderHash value becomes the
		// player hash both in the store and in PlayerPrefs.
		if ("NOTSET".Equals(PlayerPrefs.GetString("hash", "NOTSET")))
		{
			data["hash"] = data["orderHash"];
			PlayerPrefs.SetString("hash", (string)RuntimeServices.Coerce(data["orderHash"], typeof(string)));
		}
		return;
	}
	
	public static void Set(string key, object value)
	{
		// The store keeps the string form. Web players post it to set_option without waiting for
		// the reply. Desktop players save floats, ints and strings to PlayerPrefs under the same
		// key and only log a warning for other types.
		string val = Helpers.GenericToString(value);
		data[key] = val;
		if (Evvivan.instance.isWebPlayer)
		{
			EvvivanForm form = Evvivan.GetForm();
			form.AddField("key", key);
			form.AddField("value", val);
			form.Submit("set_option");
		}
		else
		{
			Type objType = UnityRuntimeServices.GetTypeOf(value);
			if (objType == typeof(float))
			{
				PlayerPrefs.SetFloat(key, RuntimeServices.UnboxSingle(value));
			}
			else if (objType == typeof(int))
			{
				PlayerPrefs.SetInt(key, RuntimeServices.UnboxInt32(value));
			}
			else if (objType == typeof(string))
			{
				PlayerPrefs.SetString(key, (string)RuntimeServices.Coerce(value, typeof(string)));
			}
			else
			{
				Debug.LogWarning("EvvivanCookies.Set() can't handle type: " + UnityRuntimeServices.GetTypeOf(value).ToString());
			}
		}
		return;
	}
	
	public static string GetString(string key)
	{
		string val = string.Empty;
		if (Evvivan.instance.isWebPlayer)
		{
			if (false == data.Contains(key))
			{
				if (Application.isEditor)
				{
					Debug.LogWarning("EvvivanCookies key not found: " + key);
				}
				return string.Empty;
			}
			val = (string)RuntimeServices.Coerce(data[key], typeof(string));
		}
		else if (data.Contains(key))
		{
			val = (string)RuntimeServices.Coerce(data[key], typeof(string));
		}
		else
		{
			val = PlayerPrefs.GetString(key, string.Empty);
		}
		return val;
	}
	
	public static int GetInt(string key)
	{
		int val = 0;
		if (Evvivan.instance.isWebPlayer)
		{
			if (false == data.Contains(key))
			{
				if (Application.isEditor)
				{
					Debug.LogWarning("EvvivanCookies key not found: " + key);
				}
				return 0;
			}
			// A value that is not an invariant-culture integer logs a warning and yields 0, so
			// '12.5' gives 0.
			try
			{
				val = int.Parse((string)RuntimeServices.Coerce(data[key], typeof(string)), NumberFormatInfo.InvariantInfo);
			}
			catch (Exception)
			{
				Debug.LogWarning("Int parse error on: " + data[key]);
			}
		}
		else if (data.Contains(key))
		{
			try
			{
				val = int.Parse((string)RuntimeServices.Coerce(data[key], typeof(string)), NumberFormatInfo.InvariantInfo);
			}
			catch (Exception)
			{
				Debug.LogWarning("Int parse error on: " + data[key]);
			}
		}
		else
		{
			val = PlayerPrefs.GetInt(key, 0);
		}
		return val;
	}
	
	public static float GetFloat(string key)
	{
		float val = 0;
		if (Evvivan.instance.isWebPlayer)
		{
			if (false == data.Contains(key))
			{
				if (Application.isEditor)
				{
					Debug.LogWarning("EvvivanCookies key not found: " + key);
				}
				return 0;
			}
			// Parsing uses invariant culture, so '1.5' reads as 1.5 in any system locale, and bad
			// text gives 0.
			try
			{
				val = float.Parse((string)RuntimeServices.Coerce(data[key], typeof(string)), NumberFormatInfo.InvariantInfo);
			}
			catch (Exception)
			{
				Debug.LogWarning("Float parse error on: " + data[key]);
			}
		}
		else if (data.Contains(key))
		{
			try
			{
				val = float.Parse((string)RuntimeServices.Coerce(data[key], typeof(string)), NumberFormatInfo.InvariantInfo);
			}
			catch (Exception)
			{
				Debug.LogWarning("Float parse error on: " + data[key]);
			}
		}
		else
		{
			val = PlayerPrefs.GetFloat(key, 0);
		}
		return val;
	}
	
	public virtual void Main()
	{
		return;
	}
}
