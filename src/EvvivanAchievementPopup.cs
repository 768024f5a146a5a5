/*
 * Shows one achievement notice as a fading box that stacks above notices still on screen, then
 * destroys its own object. Start takes the shared count on EvvivanAchievements as its slot, waits
 * a third of a second per slot in real time, fades in over about half a second, holds three
 * seconds and fades out. OnGUI draws the box at the current alpha and slot, and OnDisable hands
 * the slot back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Evvivan/Evvivan Achievement Popup (Internal)")]
public class EvvivanAchievementPopup : MonoBehaviour
{
	public Texture2D texture;
	
	public string achievement;
	
	public string description;
	
	public int points;
	
	private float alpha = 0;
	
	private float offset;
	
	public virtual IEnumerator Start()
	{
		offset = EvvivanAchievements.instance.count;
		EvvivanAchievements.instance.count = EvvivanAchievements.instance.count + 1;
		yield return Global.instance.StartCoroutine_Auto(Global.instance.WaitForRealSeconds(offset / 3));
		while (alpha < 1)
		{
			alpha += 2 * Global.realDeltaTime;
			yield return null;
		}
		alpha = 1;
		yield return Global.instance.StartCoroutine_Auto(Global.instance.WaitForRealSeconds(3.0f));
		while (alpha > 0)
		{
			alpha -= 2 * Global.realDeltaTime;
			yield return null;
		}
		Destroy(gameObject);
	}
	
	public virtual void OnGUI()
	{
		GUI.matrix = Global.instance.guiMatrix;
		GUI.skin = Evvivan.instance.evvivanSkin;
		var color = GUI.color;
		color.a = alpha;
		GUI.color = color;
		// Each slot lifts the box 130 units from y=600, so slot 0 draws at y=600 and slot 2 at
		// y=340.
		GUILayout.BeginArea(new Rect(250, 600 - (offset * 130), 530, 140), "New Evvivan Achievement!", "achievement_window");
		GUILayout.BeginHorizontal();
		GUILayout.Label(texture);
		GUILayout.BeginVertical();
		GUILayout.Label(string.Format("{0} ({1} points)"
			, achievement, points)
			, "achievement_name");
		GUILayout.Label(description, "achievement_description");
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
	
	public virtual void OnDisable()
	{
		// Undoes the increment made in Start, so a later popup can take a lower slot.
		EvvivanAchievements.instance.count = EvvivanAchievements.instance.count - 1;
	}
	
	public virtual void Main()
	{
	}
}
