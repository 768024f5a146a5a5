// Heard on the "game" channel (ScoreKeeper, RecordKeeper).
[System.Serializable]
public class MessageNewGame : Message
{
	public MessageNewGame() : base("game") {	}
}
