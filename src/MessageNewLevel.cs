// Heard on the "game" channel (ScoreKeeper, RecordKeeper).
[System.Serializable]
public class MessageNewLevel : Message
{
	public MessageNewLevel() : base("game") {	}
}
