using System;
using Boo.Lang.Runtime;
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
		if (!this.keeper)
		{
			Debug.LogError("DebugComboDisplay couldn't find the ScoreKeeper!", this);
			base.enabled = false;
		}
	}

	public virtual void OnGUI()
	{
		GUILayout.BeginArea(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height));
		if (this.bottom)
		{
			GUILayout.FlexibleSpace();
		}
		ScoreCombo[] array = this.keeper.combos;
		ScoreCombo[] array2;
		int num;
		for (array2 = array, num = ((Array)array2).Length; num > 0; num--)
		{
			ScoreCombo scoreCombo = array2[((Array)array2).Length - num];
			GUILayout.BeginHorizontal(new GUILayoutOption[0]);
			GUILayout.Label(scoreCombo.name, new GUILayoutOption[1]
			{
				GUILayout.Width(100f)
			});
			GUILayout.Label(RuntimeServices.op_Addition(string.Empty, scoreCombo.currentCombo), new GUILayoutOption[1]
			{
				GUILayout.Width(50f)
			});
			GUILayout.Label(string.Format("{0:0.00}s", scoreCombo.currentTime), new GUILayoutOption[0]);
			GUILayout.EndHorizontal();
		}
		GUILayout.EndArea();
	}

	public virtual void Main()
	{
	}
}
