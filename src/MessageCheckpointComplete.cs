/*
 * Race-channel message that hands the completed checkpoint to race listeners.
 */
using UnityEngine;

[System.Serializable]
public class MessageCheckpointComplete : Message
{

	public RaceCheckpoint checkpoint;
	
	public MessageCheckpointComplete(RaceCheckpoint checkpoint) : base("race") {
		this.checkpoint = checkpoint;
	
	}
	
}
