/*
 * Race-channel message with no payload, so only its type carries meaning.
 */
using UnityEngine;

[System.Serializable]
public class MessageRaceComplete : Message
{
	public MessageRaceComplete() : base("race") {
	}
}
