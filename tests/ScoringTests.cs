using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScoringTests
{
	[Fact]
	public void ComboEventsAreMagnifiedThenNormalized()
	{
		PlayerLoop.Reset();
		var go = new GameObject("Scoring");
		go.SetActive(false);
		var keeper = go.AddComponent<ScoreKeeper>();
		keeper.combos[0].type = "drift";
		go.SetActive(true);
		PlayerLoop.Frame();
		keeper.ScoreEvent("drift", "", 100);	// combo 1: 100 * 0.75^0.7 = 81, normalized to 50
		keeper.ScoreEvent("drift", "", 100);	// combo 2: 100 * 1.5^0.7 = 132, normalized to 100
		Assert.Equal(150, keeper.scoresGame.total);
		Assert.Equal(150, keeper.scoresGame.GetTotalSafe());
		Assert.Equal(2, keeper.combos[0].currentCombo);
		Assert.Equal(4f, keeper.combos[0].currentTime);	// 2 s a hit while the combo is under its degrade range
	}
}
