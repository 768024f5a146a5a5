/*
 * Binds this object to its parent's UIButton as one choice in a leaderboard list. When
 * WebCalls.ScoreDownloadComplete is true, GetScoresReady re-enables every item in
 * "LeaderboardList" by broadcasting ResetButton. It then disables its own button and asks the
 * "RunTimeScripts" object to fetch scores for TrackID and show TrackName.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class LeaderboardHelper : MonoBehaviour
{
	public string TrackID;

	public string TrackName;

	public string CreatorID;

	private GameObject MainMenu;

	private UIButton Button;

	private UIScrollList LeaderboardScrollList;

	private bool ButtonActive = true;

	public void Awake()
	{
		Button = (UIButton)transform.parent.GetComponent(typeof(UIButton));
		MainMenu = GameObject.Find("RunTimeScripts");
	}

	public void Start()
	{
		LeaderboardScrollList = (UIScrollList)GameObject.Find("LeaderboardList").GetComponent(typeof(UIScrollList));
	}

	public void OnEnable()
	{
		if (ButtonActive)
		{
			Button.controlIsEnabled = true;
		}
	}

	public void GetScoresReady()
	{
		print(WebCalls.ScoreDownloadComplete);
		if (!WebCalls.ScoreDownloadComplete)
		{
			return;
		}
		print(LeaderboardScrollList.Count);
		for (int i = 0; i < LeaderboardScrollList.Count; i++)
		{
			GameObject item = LeaderboardScrollList.GetItem(i).gameObject;
			item.BroadcastMessage("ResetButton", SendMessageOptions.DontRequireReceiver);
		}
		// This must follow the broadcast, because if this button is one of the list items the
		// broadcast would re-enable it.
		ButtonActive = false;
		Button.controlIsEnabled = false;
		MainMenu.SendMessage("GetScores", TrackID);
		MainMenu.SendMessage("SetTrackName", TrackName);
	}

	public void ResetButton()
	{
		ButtonActive = true;
		Button.controlIsEnabled = true;
	}

	public void Main()
	{
	}
}
