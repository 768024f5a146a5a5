/*
 * Draws one OnGUI row per ScoreKeeper combo, showing its name, current count and remaining time.
 * The rows sit at the top of the screen, or at the bottom when bottom is set.
 */
using System;
using UnityEngine;

[AddComponentMenu("Library/Scoring/Debug Combo Display")]
[Serializable]
public class DebugComboDisplay : MonoBehaviour
{
	public bool bottom;

	private ScoreKeeper keeper;

	public virtual void Start()
	{
		this.keeper = ScoreKeeper.instance;
		// Disabling the component here keeps OnGUI from running against a missing keeper.
		if (!this.keeper)
		{
			Debug.LogError("DebugComboDisplay couldn't find the ScoreKeeper!", this);
			base.enabled = false;
		}
	}

	public virtual void OnGUI()
	{
		GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, Screen.height));
		if (this.bottom)
		{
			GUILayout.FlexibleSpace();
		}
		foreach (ScoreCombo scoreCombo in this.keeper.combos)
		{
			GUILayout.BeginHorizontal(new GUILayoutOption[0]);
			GUILayout.Label(scoreCombo.name, new GUILayoutOption[1]
			{
				GUILayout.Width(100f)
			});
			GUILayout.Label(string.Empty + scoreCombo.currentCombo, new GUILayoutOption[1]
			{
				GUILayout.Width(50f)
			});
			// Time is shown with two decimals, so 1.5 becomes "1.50s".
			GUILayout.Label(string.Format("{0:0.00}s", scoreCombo.currentTime), new GUILayoutOption[0]);
			GUILayout.EndHorizontal();
		}
		GUILayout.EndArea();
	}

	public virtual void Main()
	{
	}
}
