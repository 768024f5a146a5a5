/*
 * Routes pause-menu buttons to GameDirector.use: Quit marks the game finished, and Resume runs
 * Unpause as a coroutine on the director itself.
 */
using UnityEngine;


[System.Serializable]
public class PauseMenu : MonoBehaviour
{
	public virtual void OnButtonQuit()
	{
		GameDirector.use.SetFinished();
	}
	
	
	public virtual void OnButtonResume()
	{
		GameDirector.use.StartCoroutine(GameDirector.use.Unpause());
	}
}
