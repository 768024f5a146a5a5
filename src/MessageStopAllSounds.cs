/*
 * Race-channel message; SoundPlayer listens on that channel and stops its sources.
 */
using UnityEngine;

[System.Serializable]
public class MessageStopAllSounds : Message
{
	//general
	public MessageStopAllSounds() : base("race") {	}
}
