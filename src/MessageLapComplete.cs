/*
 * Race-channel message holding a lap number and time; constructing one also sets a per-lap
 * PlayerPrefs flag.
 */
using UnityEngine;

[System.Serializable]
public class MessageLapComplete : Message
{
	public int		lapFinished;
	public float	time;
	
	public MessageLapComplete(int lapFinished,float time) : base("race") {
		this.lapFinished	= lapFinished;
		this.time			= time;
		PlayerPrefs.SetInt("OutLapComplete"+lapFinished,1);
		Debug.Log ("OutLapComplete"+lapFinished);
	}
}
