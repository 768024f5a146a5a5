/*
 * Exercises ScoreKeeper and RecordKeeper as a level would set them up: Keeper configures the
 * component on an inactive object, then activates it and runs a frame. Scores are kept in a level
 * scope and a game scope, and records in level, game and global ones. The tests drive them with
 * scoring calls and with messages for a new level, a new game, and a profile login and save. The
 * assembly attribute turns off parallel tests, because all tests share static state such as
 * PlayerLoop, PlayerPrefs and Console.Out.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScoringTests
{
	static string Log(Action run)
	{
		TextWriter was = Console.Out, log = new StringWriter();
		Console.SetOut(log);
		try { run(); } finally { Console.SetOut(was); }
		return log.ToString();
	}

	// set up inactive, as a level's object is loaded, then woken and started
	static T Keeper<T>(Action<T> set) where T : MonoBehaviour
	{
		var go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		T keeper = go.AddComponent<T>();
		set(keeper);
		go.SetActive(true);
		// This frame runs the start code, which needs the settings that set made.
		PlayerLoop.Frame();
		return keeper;
	}

	static RecordKeeper Records()
	{
		// laps keeps the default type, lap is a time where lower wins, and speed is a float where
		// higher wins.
		return Keeper<RecordKeeper>(r => r.records = new[] { new DataRecord { name = "laps" },
			new DataRecord { name = "lap", type = EnumRecordType.Time, lowIsBetter = true }, new DataRecord { name = "speed", type = EnumRecordType.Float } });
	}

	[Fact]
	public void ComboEventsAreMagnifiedThenNormalized()
	{
		PlayerLoop.Reset();
		var go = new GameObject("Scoring");
		go.SetActive(false);
		var keeper = go.AddComponent<ScoreKeeper>();
		// The default combo array already has a slot; only its type is set.
		keeper.combos[0].type = "drift";
		go.SetActive(true);
		PlayerLoop.Frame();
		keeper.ScoreEvent("drift", "", 100);	// combo 1: 100 * 0.75^0.7 = 81, normalized to 50
		keeper.ScoreEvent("drift", "", 100);	// combo 2: 100 * 1.5^0.7 = 132, normalized to 100
		Assert.Equal(150, keeper.scoresGame.total);
		// With nothing changed from outside, the safe total matches the plain total.
		Assert.Equal(150, keeper.scoresGame.GetTotalSafe());
		Assert.Equal(2, keeper.combos[0].currentCombo);
		Assert.Equal(4f, keeper.combos[0].currentTime);	// 2 s a hit while the combo is under its degrade range
	}

	[Fact]
	public void ScoresShowByTypeAndBonusSortedAndFilteredWhileCombosRunOut()
	{
		PlayerLoop.Reset();
		new GameObject("Global").AddComponent<Global>().debug = true;
		var k = Keeper<ScoreKeeper>(s => {
			s.debug = true;
			s.combos = new[] { new ScoreCombo { type = "drift" }, new ScoreCombo { type = "jump" } };
			s.descriptions = new[] { new ScoreText { type = "drift", description = "Power slide" } };
			s.bonuses = new[] { new DataScoreBonus { name = "lap", display = "Clean lap", description = "No crash", points = 520 } }; });
		string log = Log(() => {
			k.ScoreEvent("drift", "", 100);	// 50; 2 s
			k.ScoreEvent("jump", "", 100);	// (0.75 + 0.25 from the drift)^0.7 = 1: 100; 2 s, and 0.5 s more for the drift
			k.Bonus("lap");	// 520 normalized to 500
			k.ScoreEvent("crash", "", -100); });
		// The crash is still scored even though its combo type is unknown; it is only warned
		// about.
		Assert.Equal("Scoring Bonus: lap\nWarning: Tried to score an unknown combo type: 'crash'\n", log.Replace("\r", ""));
		// 1 selects the positive entries: drift is shown under its description, and jump, which
		// has none, under its capitalized type.
		ScoreDisplayList types = k.scoresGame.GetTypesDisplay(1);
		types.SortByValue();
		Assert.Equal("Bonus 500,Jump 100,Power slide 50", string.Join(",", types.displays.Select(d => d.name + " " + d.score)));
		// -1 selects the negative entries, here just the -100 crash.
		Assert.Equal(-100, k.scoresGame.GetTypesDisplay(-1).total);
		ScoreDisplay bonus = k.scoresLevel.GetVariantsDisplay("bonus", 0).displays.Single();
		Assert.Equal("Clean lap No crash 500", bonus.name + " " + bonus.text + " " + bonus.score);
		PlayerLoop.Seconds(2.2f);
		// At 2.2 s the jump's 2 s have run out, while the drift's 2.5 s have not.
		Assert.Equal(new[] { 1, 0 }, k.combos.Select(c => c.currentCombo));
		// 550 = 50 + 100 + 500 - 100, the same in both scopes.
		Assert.Contains("Score Game: 550\nScore Level: 550\nCombo drift: Time: 0.2", DebugWatch.sections["ScoreKeeper"]);
	}

	[Fact]
	public void TamperedTotalsAreWorthNothingAndUnknownBonusesScoreNothing()
	{
		PlayerLoop.Reset();
		new GameObject("Global").AddComponent<Global>();
		var k = Keeper<ScoreKeeper>(s => { });
		// No bonuses are configured, but the explicit 300 is scored anyway.
		k.Bonus("lap", 300);
		k.scoresLevel.total += 1000;	// as a memory editor would
		// Only the level total was edited; its safe total falls to 0, and the game scope keeps its
		// 300.
		Assert.Equal(0, k.scoresLevel.GetTotalSafe());
		Assert.Equal(300, k.scoresGame.GetTotalSafe());
		Assert.Contains("Warning: No bonus found: wheelie", Log(() => Assert.Null(k.Bonus("wheelie"))));
		Assert.Equal(300, k.scoresGame.total);
	}

	[Fact]
	public void RecordsLoadFromTheProfileAddUpKeepBestsSerializeAndGoBackToTheProfile()
	{
		PlayerLoop.Reset();
		RecordKeeper r = Records();
		var profile = new EvvivanProfile();
		profile.SetInt("laps", 40);	profile.SetFloat("lap", 65.5f);	profile.SetFloat("speed", 10);
		// Constructing the message is enough here: after the next frame the keeper holds the
		// profile's values as its global ones.
		new MessageEvvivanLogin(profile);
		PlayerLoop.Frame();
		r.AddTo("laps");
		r.AddTo("laps", 2);
		Assert.Equal(3, r.Save("lap", 62));	// low is better: the loaded global time is beaten, and level and game had none
		// 64 beats nothing, because level, game and global already hold 62.
		Assert.Equal(0, r.Save("lap", 64));
		Assert.Equal(2, r.Save("speed", 5));	// high is better: level and game, not the global 10
		// 12.5 beats level's and game's 5 and the global 10.
		Assert.Equal(3, r.Save("speed", 12.5f));
		// Each record is written as name{*}shown value{*}raw value{|}: global laps are 40 + 1 + 2
		// = 43, 62 s shows as 1:02, and speed shows two decimals.
		Assert.Equal("laps{*}43{*}43{|}lap{*}1:02{*}62{|}speed{*}12.50{*}12.5{|}", r.SerializeRecords(EnumRecordScope.Global));
		Assert.Equal("laps{*}3{*}3{|}lap{*}1:02{*}62{|}speed{*}12.50{*}12.5{|}", r.SerializeRecords());
		new MessageEvvivanSaveProfile(profile = new EvvivanProfile());
		PlayerLoop.Frame();
		// Saving writes the global values into the new profile.
		Assert.Equal("43 62 12.5", profile.GetString("laps", "") + " " + profile.GetString("lap", "") + " " + profile.GetString("speed", ""));
	}

	[Fact]
	public void NewLevelAndNewGameMessagesClearTheirScopesInBothKeepersAndUnknownRecordsAreWarned()
	{
		PlayerLoop.Reset();
		RecordKeeper r = Records();
		var k = Keeper<ScoreKeeper>(s => s.combos[0].type = "drift");
		// The first drift of 200 normalizes to 150.
		k.ScoreEvent("drift", "", 200);
		r.AddTo("laps", 5);
		new MessageNewLevel();
		PlayerLoop.Frame();
		// values holds level, game and global in that order; a new level clears only the first.
		Assert.Equal(new[] { 0, 5, 5f }, r.Get("laps").values);
		// The score keeper also clears its level total and combo, but its game total stays at 150.
		Assert.Equal((0, 150, 0), (k.scoresLevel.total, k.scoresGame.total, k.combos[0].currentCombo));
		new MessageNewGame();
		PlayerLoop.Frame();
		// A new game clears the game value as well, and the global 5 stays.
		Assert.Equal(new[] { 0, 0, 5f }, r.Get("laps").values);
		Assert.Contains("Warning: Unknown record: wheelies", Log(() => Assert.Null(r.AddTo("wheelies"))));
	}
}
