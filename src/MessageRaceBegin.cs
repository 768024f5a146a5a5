/*
 * Race-channel message; constructing one sets the OutRaceBegin PlayerPrefs flag to 1.
 */
using UnityEngine;

[System.Serializable]
public class MessageRaceBegin : Message
{
	//general
	public MessageRaceBegin() : base("race") {	PlayerPrefs.SetInt("OutRaceBegin",1);	}
}
