/*
 * At Start, sets MainMenu's static track fields and, half a second later, brings in Panel_Main;
 * BackToMainMenu only resets TrackSelected.
 */
using UnityEngine;


[System.Serializable]
public class TrackBuilderGUI : MonoBehaviour
{
	public UIPanelManager mainMenu;
	
	//Initializes the script
    public virtual void Start()
    {
		Invoke("Begin", 0.5f);
		MainMenu.TrackSelected = "UI_MainMenu";
		MainMenu.UserTrackDownloaded = true;
	}
	
	public virtual void Begin()
	{
		mainMenu.BringIn("Panel_Main");
	}
	
	
	public virtual void BackToMainMenu()
	{
		MainMenu.TrackSelected = "UI_MainMenu";
	}
}
