// Constructing a message queues it with the Messenger for its channel.
[System.Serializable]
public class Message
{
	public string channel;

	public Message(string channel)
	{	this.channel = channel;	Messenger.use.Send(this);	}
}
