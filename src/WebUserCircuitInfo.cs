using UnityEngine;

// The user-circuit button's user: a tap lists that user's uploaded tracks (MainMenu.ModeUser).
[System.Serializable]
public class WebUserCircuitInfo : MonoBehaviour
{
	public string facebookID;

	public virtual void ModeUser()
	{
		GameObject.Find("RunTimeScripts").SendMessage("ModeUser", facebookID);
	}
}
