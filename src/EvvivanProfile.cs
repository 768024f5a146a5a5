/*
 * Holds a player profile: account details, status flags and a Hashtable of game data whose values
 * are stored as strings. The typed getters parse those strings with the invariant culture, and the
 * setters format numbers the same way, so a value reads back the same on any device locale.
 * AddToInt and AddToFloat read the current value, using zero when the key is missing, then write
 * back the sum.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

[System.Serializable]
public class EvvivanProfile {
	
	public string hash;
	public string name;
	public string email;
	public string password;
	
	public bool    online;
	public bool    guest;
	public bool    subscriber;
	public bool    purchased;
	
	public Hashtable gameData;
	
	
	
	public EvvivanProfile () {
		gameData = new Hashtable();
	}
	
	
	public virtual string GetString ( string key, string defaultValue ) {
		return ( gameData.Contains(key) ? ((string)gameData[key]) : defaultValue );
	}
	
	public virtual int GetInt ( string key, int defaultValue ) {
		// Throws if the stored string is not an integer, for example "2.5" written by SetFloat
		// under the same key.
		return ( gameData.Contains(key) ? int.Parse((string)gameData[key], CultureInfo.InvariantCulture.NumberFormat) : defaultValue );
	}
	
	public virtual float GetFloat ( string key, float defaultValue ) {
		return ( gameData.Contains(key) ? float.Parse((string)gameData[key], CultureInfo.InvariantCulture.NumberFormat) : defaultValue );
	}
	
	public virtual string SetString ( string key, string value ) {
		gameData[key] = value;
		return value;
	}
	
	public virtual int SetInt ( string key, int value ) {
		gameData[key] = value.ToString(CultureInfo.InvariantCulture.NumberFormat);
		return value;
	}
	
	public virtual float SetFloat ( string key, float value ) {
		gameData[key] = value.ToString(CultureInfo.InvariantCulture.NumberFormat);
		return value;
	}
	
	public virtual int AddToInt ( string key, int value ) {
		// A missing key starts from 0, so adding 5 to an absent key stores "5" and returns 5.
		return this.SetInt( key, this.GetInt(key, 0) + value );
	}
	
	public virtual float AddToFloat ( string key, float value ) {
		return this.SetFloat( key, this.GetFloat(key, 0f) + value );
	}
	
	public virtual void DebugPrint () {
		foreach( string key in gameData.Keys ) {
			Debug.Log( key +": " + gameData[key] );
		}
	}
	
}
