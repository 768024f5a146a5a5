/*
 * Polls MainMenu.UserTrackDownloaded on each fixed step and loads MainMenu.TrackSelected once. The
 * startLoad flag stops a second load.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class MissionLoadScript : MonoBehaviour
{
	public UIProgressBar ProgressSlider;

	public string LevelToLoad;

	public UIPanelManager LoadScreen;

	private bool startLoad;

	private AsyncOperation async;

	private int timer;

	private bool timeOut;

	public void FixedUpdate()
	{
		if (MainMenu.UserTrackDownloaded)
		{
			if (!startLoad && !timeOut)
			{
				LoadLevel();
			}
		}
		else
		{
			print(WebCalls.TrackDownload.progress);
			// Counts fixed steps while waiting. At a 0.02 s step, 2000 is about 40 s. The timeout
			// then shows "Panel_Connect" and blocks loading afterward.
			timer++;
			if (timer > 2000 && !timeOut)
			{
				timeOut = true;
				LoadScreen.BringIn("Panel_Connect");
			}
		}
	}

	public void LoadLevel()
	{
		startLoad = true;
		Application.LoadLevel(MainMenu.TrackSelected);
	}

	public void Main()
	{
	}
}
