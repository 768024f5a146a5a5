using UnityEngine;


[System.Serializable]
public class PauseButton : MonoBehaviour
{

	/// <summary>
	/// Handle sending the pause command to the GameDirector.
	/// </summary>
	public virtual void Pause()
	{
		// Needs the static GameDirector.use to be set before this button is pressed.
		GameDirector.use.Pause();
	}
	
}
