/// <summary>
/// Wraps an EvvivanProfile in a Message built with "evvivan" as its base argument, with one type
/// for login and one for saving the profile.
/// </summary>
[System.Serializable]
public class MessageEvvivanLogin : Message {

	public EvvivanProfile profile;
	
	public MessageEvvivanLogin( EvvivanProfile profile):base("evvivan") { 
		this.profile = profile;
	}
	
}

[System.Serializable]
public class MessageEvvivanSaveProfile : Message {

	public EvvivanProfile profile;

	public MessageEvvivanSaveProfile( EvvivanProfile profile):base("evvivan") { 
		this.profile = profile;
	}

}
