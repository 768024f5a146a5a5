/*
 * Shows this object's renderer as a competition marker using static state in MainMenu. Enabling
 * hides it, then CompetitionOn runs 0.1 seconds later and acts only while a competition is active.
 */
using UnityEngine;

[System.Serializable]
public class CompetitionMode : MonoBehaviour
{
    public int TrackNumber;
    public bool TrackSelect=false;
    public bool ModeSelect=false;

    public void OnEnable() 
    { //When enabled, disable checkmark to await select
        gameObject.renderer.enabled=false;     
	    Invoke("CompetitionOn",0.1f);
    }

    public	void CompetitionOn() 
    {
        if (MainMenu.CompetitionActive) 
        {
            if (TrackSelect==false)
            {
                gameObject.renderer.enabled = true;
            }
            else
            {
                // With TrackSelect set, only the icon whose TrackNumber equals the competition
                // track is shown.
                if (TrackNumber==MainMenu.CompetitionTrackID) gameObject.renderer.enabled = true;
            }

            // This check comes after the track test, so with ModeSelect set its result decides
            // visibility.
            if (ModeSelect==true)
            {
                print(MainMenu.CompetitionTrackID);
                print(MainMenu.DataBaseTrackID);
                if (MainMenu.CompetitionTrackID!=MainMenu.DataBaseTrackID) 
                {
                    gameObject.renderer.enabled = false;
                }
                else
                {
                    gameObject.renderer.enabled = true;
                }
            }
        }
    }

	public void CompetitionIconOff() 
    { 
        gameObject.renderer.enabled=false;     
    }
}
