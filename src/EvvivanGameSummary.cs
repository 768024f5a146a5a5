/*
 * Shows an end-of-game summary window with the game's score lines, bonuses, a sample of stats, the
 * player's ranks and a leaderboard, plus optional notes and buttons to replay or go back to the
 * title. Show creates a GameObject carrying this component, and Unity then runs the Start
 * coroutine and calls OnGUI every GUI pass. Start builds the display lists, then posts the score
 * and waits, then fetches the leaderboard and waits. The results land in fields that OnGUI reads,
 * so the window draws "Loading..." until the leaderboard request finishes.
 */
using System;
using UnityScript.Lang;

[Serializable]
[UnityEngine.AddComponentMenu("Evvivan/Evvivan Game Summary")]
public class EvvivanGameSummary : UnityEngine.MonoBehaviour
{
	public string notesText;
	/// <summary>
	/// Screen rectangle of the summary window, passed to GUILayout.BeginArea each frame.
	/// </summary>
	public UnityEngine.Rect size = Helpers.RectCentered(600, 530);
	ScoreDisplayList scoreList;
	ScoreDisplayList bonusList;
	DataRecord[] stats;
	DataEvvivanLeaderboardEntry[] leaderboardEntries;
	/// <summary>
	/// Filled by SubmitLeaderboard from the server reply, or set to -1 when the submit fails.
	/// </summary>
	int rankToday;
	int rankAllTime;
	/// <summary>
	/// Server id of the player's new entry. GetLeaderboard sends it back, and GUILeaderboardBlock
	/// compares it with each row's id to highlight the player.
	/// </summary>
	int leaderboardID;
	/// <summary>
	/// 0 until GetLeaderboard finishes (the int default), then 1 on success or -1 on failure.
	/// leaderboardEntries is only read when this is 1.
	/// </summary>
	int leaderboardStatus;
	UnityEngine.Vector2 scoreThumb;
	UnityEngine.Vector2 bonusThumb;
	UnityEngine.Vector2 statsThumb;
	UnityEngine.Vector2 notesThumb;

	/// <summary>
	/// Sets notesText right after AddComponent and before Unity calls Start, and returns the
	/// component so the caller can keep it.
	/// </summary>
	public static EvvivanGameSummary Show(string notes)
	{
		UnityEngine.GameObject go = new UnityEngine.GameObject("Evvivan Summary");
		EvvivanGameSummary sum = (EvvivanGameSummary)go.AddComponent(typeof(EvvivanGameSummary));
		sum.notesText = notes;
		return sum;
	}

	public static void Show()
	{
		Show(string.Empty);
	}

	/// <summary>
	/// The stats shown are every record with a positive value, in shuffled order, topped up with
	/// zero-valued records until there are 8. For example, 3 positive records leave room for 5
	/// zero-valued ones, while 10 positive records are all shown with no zeros. Records with
	/// negative values are never shown.
	/// </summary>
	public virtual System.Collections.IEnumerator Start()
	{
		scoreList = ScoreKeeper.instance.scoresGame.GetTypesDisplay(0);
		scoreList.SortByValue();
		bonusList = ScoreKeeper.instance.scoresGame.GetVariantsDisplay("bonus",0);
		bonusList.Shuffle();

		UnityScript.Lang.Array records = new UnityScript.Lang.Array(RecordKeeper.instance.records);
		Helpers.ShuffleArray(records);
		UnityScript.Lang.Array shown = new UnityScript.Lang.Array();
		System.Collections.IEnumerator iterator0 = UnityRuntimeServices.GetEnumerator(records);
		while (iterator0 != null && iterator0.MoveNext())
		{
			object item = iterator0.Current;
			if (!(item is DataRecord)) item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(DataRecord));
			DataRecord record = (DataRecord)item;
			if (record.GetValue()>0)
			{
				shown.Add(record);
				UnityScript.Lang.UnityRuntimeServices.Update(iterator0, record);
			}
		}
		System.Collections.IEnumerator iterator1 = UnityRuntimeServices.GetEnumerator(records);
		while (iterator1 != null && iterator1.MoveNext())
		{
			object item = iterator1.Current;
			if (!(item is DataRecord)) item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(DataRecord));
			DataRecord record = (DataRecord)item;
			// shown.length includes the positive records from the first pass, so the cap of 8
			// applies only to the zero-valued top-up.
			if (record.GetValue()==0 && shown.length<8)
			{
				shown.Add(record);
				UnityScript.Lang.UnityRuntimeServices.Update(iterator1, record);
			}
		}
		stats = (DataRecord[])(shown.ToBuiltin(typeof(DataRecord)));
		// Must finish before GetLeaderboard starts, because that request sends the leaderboardID
		// this one sets.
		yield return StartCoroutine_Auto(SubmitLeaderboard());
		yield return StartCoroutine_Auto(GetLeaderboard());
		
		if (Evvivan.instance.profile.guest) EvvivanLogin.Nag();
	}

	public virtual void OnGUI()
	{
		UnityEngine.GUI.skin = Evvivan.instance.evvivanSkin;
		// A half-transparent dark label stretched over the whole screen dims the game behind the
		// window.
		UnityEngine.GUI.color = new UnityEngine.Color(0.2F,0.2F,0.2F,0.5F);
		UnityEngine.GUI.Label(new UnityEngine.Rect(0,0,UnityEngine.Screen.width,UnityEngine.Screen.height), string.Empty, "blackoutbutton");
		UnityEngine.GUI.color = UnityEngine.Color.white;

		UnityEngine.GUILayout.BeginArea(size, "Game Summary:", "summary_window");
		UnityEngine.GUILayout.BeginHorizontal();
		
		UnityEngine.GUILayout.BeginVertical();
		UnityEngine.GUILayout.BeginHorizontal();
		
		UnityEngine.GUILayout.BeginVertical();
		GUIScoreBlock();
		// The bonus section is drawn only when at least one bonus line exists.
		if (bonusList.displays.Length>0) GUIBonusBlock();
		GUIStatsBlock();
		UnityEngine.GUILayout.EndVertical();

		UnityEngine.GUILayout.FlexibleSpace();
		
		UnityEngine.GUILayout.BeginVertical();
		GUIRankBlock();
		GUILeaderboardBlock();
		UnityEngine.GUILayout.EndVertical();
		
		UnityEngine.GUILayout.EndHorizontal();

		if (notesText!=string.Empty)
		{
			UnityEngine.GUILayout.BeginVertical("summary_note_text");
			notesThumb = UnityEngine.GUILayout.BeginScrollView(notesThumb);
			UnityEngine.GUILayout.Label(notesText);
			UnityEngine.GUILayout.EndScrollView();
			UnityEngine.GUILayout.EndVertical();
		}

		UnityEngine.GUILayout.BeginHorizontal();
		UnityEngine.GUILayout.FlexibleSpace();
		// The coroutine is started on Global's instance rather than on this component, so it does
		// not depend on this object staying alive.
		if (UnityEngine.GUILayout.Button("Play Again", "summary_button")) Global.instance.StartCoroutine_Auto(Global.instance.FlowGame());
		UnityEngine.GUILayout.FlexibleSpace(); UnityEngine.GUILayout.FlexibleSpace();
		if (UnityEngine.GUILayout.Button("Back to Title", "summary_button")) Global.instance.FlowTitle();
		UnityEngine.GUILayout.FlexibleSpace();
		UnityEngine.GUILayout.EndHorizontal();

		UnityEngine.GUILayout.EndVertical();
		UnityEngine.GUILayout.EndHorizontal();

		UnityEngine.GUILayout.EndArea();
		
		// GUI.tooltip comes from the GUIContent text of the score and bonus lines under the mouse.
		if (UnityEngine.GUI.tooltip!=string.Empty)
		{
			float x = UnityEngine.Input.mousePosition.x;
			// Input.mousePosition counts y from the bottom of the screen and GUI counts from the
			// top. On a 600-pixel-high screen, a mouse y of 100 gives a GUI y of 500, and the
			// 300x30 tip is then drawn centred on x and just above the cursor.
			float y = UnityEngine.Screen.height-UnityEngine.Input.mousePosition.y;
			UnityEngine.GUI.Label(new UnityEngine.Rect(x-150,y-30,300,30), UnityEngine.GUI.tooltip, "tooltip");
		}
	}

	public virtual void GUIScoreBlock()
	{
		UnityEngine.GUILayout.BeginVertical("summary_section");
		// "{0:#,0}" adds group separators and no decimals, so 1234567 is shown as 1,234,567 (the
		// separator depends on the current culture).
		GUISectionHeading("Score:  "+string.Format("{0:#,0}", scoreList.total));
		scoreThumb = UnityEngine.GUILayout.BeginScrollView(scoreThumb);
		int index = 0;
		ScoreDisplay[] listings = scoreList.displays;
		int count = listings.Length;
		for (; index<count;index++)
		{
			UnityEngine.GUILayout.BeginHorizontal();
			// Buttons are used only for looks and to carry the tooltip text. Their click results
			// are ignored.
			UnityEngine.GUILayout.Button(new UnityEngine.GUIContent(listings[index].score,listings[index].text), "summary_line_value");
			UnityEngine.GUILayout.Button(new UnityEngine.GUIContent(listings[index].name,listings[index].text), "summary_line_label");
			UnityEngine.GUILayout.EndHorizontal();
		}
		UnityEngine.GUILayout.EndScrollView();
		UnityEngine.GUILayout.EndVertical();
	}

	public virtual void GUIBonusBlock()
	{
		UnityEngine.GUILayout.BeginVertical("summary_section");
		GUISectionHeading("Bonuses:  "+string.Format("{0:#,0}", bonusList.total));
		bonusThumb = UnityEngine.GUILayout.BeginScrollView(bonusThumb);
		int index = 0;
		ScoreDisplay[] listings = bonusList.displays;
		int count = listings.Length;
		for (; index<count;index++)
		{
			UnityEngine.GUILayout.BeginHorizontal();
			UnityEngine.GUILayout.Button(new UnityEngine.GUIContent(listings[index].score,listings[index].text), "summary_line_value");
			UnityEngine.GUILayout.Button(new UnityEngine.GUIContent(listings[index].name,listings[index].text), "summary_line_label");
			UnityEngine.GUILayout.EndHorizontal();
		}
		UnityEngine.GUILayout.EndScrollView();
		UnityEngine.GUILayout.EndVertical();
	}

	public virtual void GUIStatsBlock()
	{
		UnityEngine.GUILayout.BeginVertical("summary_section_expand");
		GUISectionHeading("Stats:");
		statsThumb = UnityEngine.GUILayout.BeginScrollView(statsThumb);
		int index = 0;
		DataRecord[] listings = stats;
		int count = listings.Length;
		for (; index<count;index++)
		{
			UnityEngine.GUILayout.BeginHorizontal();
			// Each stat's value is formatted for the single-game scope.
			UnityEngine.GUILayout.Label(listings[index].GetString(EnumRecordScope.Game), "summary_line_value");
			UnityEngine.GUILayout.Label(listings[index].name, "summary_line_label");
			UnityEngine.GUILayout.EndHorizontal();
		}
		UnityEngine.GUILayout.EndScrollView();
		UnityEngine.GUILayout.EndVertical();
	}

	public virtual void GUIRankBlock()
	{
		UnityEngine.GUILayout.BeginVertical("summary_section");
		GUISectionHeading("Ranking:");
		UnityEngine.GUILayout.BeginHorizontal();
		// After a failed submit the rank is -1, and that value is passed to the suffix helper.
		UnityEngine.GUILayout.Label(rankToday + Helpers.OrdinalSuffix(rankToday), "summary_line_value");
		UnityEngine.GUILayout.Label("Today", "summary_line_label");
		UnityEngine.GUILayout.EndHorizontal();
		UnityEngine.GUILayout.BeginHorizontal();
		UnityEngine.GUILayout.Label(rankAllTime + Helpers.OrdinalSuffix(rankAllTime), "summary_line_value");
		UnityEngine.GUILayout.Label("All-Time", "summary_line_label");
		UnityEngine.GUILayout.EndHorizontal();
		UnityEngine.GUILayout.EndVertical();
	}

	public virtual void GUILeaderboardBlock()
	{
		UnityEngine.GUILayout.BeginVertical("summary_section_expand");
		GUISectionHeading("Leaderboard:");
		if (leaderboardStatus==1)
		{
			bool isPlayer;
			int index = 0;
			DataEvvivanLeaderboardEntry[] listings = leaderboardEntries;
			int count = listings.Length;
			for (; index<count;index++)
			{
				isPlayer = leaderboardID==listings[index].id;
				// When the row is the player's, "_me" is appended to every style name so the row
				// uses the highlighted styles.
				string me = (!isPlayer) ? string.Empty : "_me";
				UnityEngine.GUILayout.BeginHorizontal();
				UnityEngine.GUILayout.Label(listings[index].rank, "summary_line_value"+me);
				UnityEngine.GUILayout.Label(listings[index].score, "summary_line_score"+me);
				// The player's row shows the local profile name instead of the name the server
				// sent.
				UnityEngine.GUILayout.Label((!isPlayer) ? listings[index].name : Evvivan.instance.profile.name, "summary_line_label"+me);
				UnityEngine.GUILayout.EndHorizontal();
			}
		}
		else if (leaderboardStatus==0) UnityEngine.GUILayout.Label("Loading...");
		else UnityEngine.GUILayout.Label("Connection error. Sorry!");
		UnityEngine.GUILayout.EndVertical();
	}

	public virtual void GUISectionHeading(string text)
	{
		UnityEngine.GUILayout.BeginHorizontal();
		UnityEngine.GUILayout.Label(string.Empty, "labelbullet");
		UnityEngine.GUILayout.Label(text, "summary_section_header");
		UnityEngine.GUILayout.EndHorizontal();
	}

	public virtual System.Collections.IEnumerator SubmitLeaderboard()
	{
		EvvivanForm form = Evvivan.GetForm();
		// Sends the game total and the serialized records to the "any_new_leaderboard" endpoint.
		form.AddField("score", ScoreKeeper.instance.scoresGame.GetTotalSafe());
		form.AddField("records", RecordKeeper.instance.SerializeRecords());
		yield return form.Submit("any_new_leaderboard");
		
		if (form.OK())
		{
			rankToday = form.GetLineAsInt(1);
			rankAllTime = form.GetLineAsInt(2);
			leaderboardID = form.GetLineAsInt(3);
		}
		else
		{
			rankToday = -1;
			rankAllTime = -1;
			leaderboardID = -1;
		}
	}

	public virtual System.Collections.IEnumerator GetLeaderboard()
	{
		EvvivanForm form = Evvivan.GetForm();
		form.AddField("leaderboardid", leaderboardID);
		yield return form.Submit("any_get_leaderboard");
		
		// The level log is sent after the reply arrives, whether or not the request succeeded, and
		// only if the ScoreKeeper instance still exists.
		if (ScoreKeeper.instance) ScoreKeeper.instance.SendLevelLog();
		if (form.OK())
		{
			leaderboardStatus = 1;
			string[] lines = form.GetLines();
			UnityScript.Lang.Array data = new UnityScript.Lang.Array();
			int i = 0;
			while (i<lines.Length)
			{
				string line = lines[i];
				// Only lines that split on tabs into exactly four fields become entries, and any
				// other line is skipped. For example, "7\t3\tX\t500" gives id 7 with rank "3",
				// name "X" and score "500". Rank and score stay strings and are shown as they are.
				string[] fields = line.Split('\t');
				if (fields.Length==4)
				{
					var entry = new DataEvvivanLeaderboardEntry();
					entry.id = Helpers.ParseInt(fields[0]);
					entry.rank = fields[1];
					entry.name = fields[2];
					entry.score = fields[3];
					data.Add(entry);
				}
				i += 1;
			}
			leaderboardEntries = (DataEvvivanLeaderboardEntry[])(data.ToBuiltin(typeof(DataEvvivanLeaderboardEntry)));
		}
		else leaderboardStatus = -1;
	}

	public void Main()
	{
	}
}
