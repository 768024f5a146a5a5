/*
 * Draws a GUI button whose position and size come from screen-relative values converted to pixels
 * at Start, and reacts to a mouse press or a KeyPadEntry call by running the ExecuteButton
 * coroutine. That coroutine plays the attached audio, blocks repeat presses, waits briefly and
 * then picks one outcome from the flags: wait for the intro video, use the stored back-button
 * level, send an achievement, or load levelToLoad.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class NavButton : MonoBehaviour
{

	/*Exports */
	public int percentageX;
	public int percentageY;
	public int paddingX;
	public int paddingY;
	public Vector2 size = new Vector2(100, 100);
	public string buttonName;
	public string levelToLoad;
	public bool loadSelected;
	public bool ResetHalfway;
	public bool NewGame;
	public bool Visible = true;
	public bool RestartMusic;
	public bool UseBackPref;
	public bool PlayIntroVideo;
	public bool WinGame;
	/*The GUI style that should be applied */
	public GUIStyle customBarBG;
	/*The GUI style that should be applied when the parameters are in its warning space */
	public GUIStyle customActive;
	
	
	
	/*Private variables */
	private bool ButtonActive = true;
	private bool KeyPressed;
	
	
	
	/*Script functions */
	public virtual void Start()
	{
		ButtonActive = true;
		
		Time.timeScale = 1;
		
		
		// Converts the percent fields to pixels in place; for example, at a width of 1280,
		// percentageX 50 becomes 640.
		percentageX = Screen.width * percentageX / 100;
		percentageY = Screen.height * percentageY / 100;
		
		
		
		
		// Both dimensions scale by width in thousandths, so a square stays square; for example,
		// 100 at width 1280 gives 128 pixels.
		size.x = size.x / 1000 * Screen.width;
		size.y = size.y / 1000 * Screen.width;
		
		paddingX = paddingX * Screen.width / 1000;
		paddingY = paddingY * Screen.width / 1000;
	}
	
	public virtual void OnGUI()
	{	
		if(Visible == true)
		{
			// RepeatButton reports true on every frame it is held, so ButtonActive is the gate
			// that stops repeated ExecuteButton runs; percentageY is the button's bottom edge.
			if(GUI.RepeatButton(new Rect(percentageX + paddingX, percentageY - size.y + paddingY, size.x, size.y), buttonName, customBarBG) && ButtonActive)
			{
				StartCoroutine(ExecuteButton());
			}
			// Draws a second copy in the active style over the first while a keypad press is being
			// shown.
			if(KeyPressed)
			{
				GUI.RepeatButton(new Rect(percentageX + paddingX, percentageY - size.y + paddingY, size.x, size.y), buttonName, customActive);
			}
			
		}
	}
	
	
	
	
	
	
	
	
	/*Button behaviors! */
	public virtual IEnumerator ExecuteButton()
	{
		audio.Play();
		ButtonActive = false;
		
		// ButtonActive was already cleared before this wait, so any presses during it are ignored.
		yield return new WaitForSeconds(0.2f);
		
		if(PlayIntroVideo)
		{
			
			// A missing PlayVideos key counts as on; this branch re-enables the button and never
			// loads a level.
			if(PlayerPrefs.HasKey("PlayVideos") == false || PlayerPrefs.GetInt("PlayVideos") == 1)
			{
				yield return new WaitForSeconds(1.0f);
			}
			ButtonActive = true;
			yield break;
		}
		
		if(NewGame)
		{
			gameObject.SendMessage("NewGameSetUp");
		}
		// Appends the saved world number; for example, WorldMap 2 gives "LevelSelect_W2".
		if(levelToLoad == "LevelSelect_W")
		{
			levelToLoad = string.Empty + levelToLoad + PlayerPrefs.GetInt("WorldMap");
		}
		
		Camera.main.SendMessage("GetAudioTime", SendMessageOptions.DontRequireReceiver);
		
		if(RestartMusic == true)
		{
			PlayerPrefs.SetInt("MusicStartTime", 0);
		}

		// UseBackPref takes precedence over WinGame and levelToLoad.
		if(UseBackPref)
		{
			print(PlayerPrefs.GetString("BackButton"));
			Application.LoadLevel(PlayerPrefs.GetString("BackButton"));
		}
		else if (WinGame)
		{
			SendAchievement("1008212");
		}
		else
		{
			Application.LoadLevel(levelToLoad);
		}
		
	}
	
	public virtual void MakeVisible()
	{
		Visible = true;
	}
	
	
	/// <summary>
	/// Shows the active style for 0.2 seconds whether or not the press is accepted.
	/// </summary>
	public virtual IEnumerator KeyPadEntry()
	{
		KeyPressed = true;
		if(ButtonActive)
		{
			StartCoroutine(ExecuteButton());
		}
		yield return new WaitForSeconds(0.2f);
		KeyPressed = false;
	}
	
	public virtual void SendAchievement(string Achievement)
	{
	}
}
