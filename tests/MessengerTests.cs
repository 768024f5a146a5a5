using UnityEngine;
using Xunit;

public class MessengerTests
{
	[Fact]
	public void NewGameReachesListenersOnTheNextFrameAndSkipsDestroyedOnes()
	{
		PlayerLoop.Reset();
		var keeper = new GameObject("Scoring").AddComponent<ScoreKeeper>();
		var gone = new GameObject("Gone").AddComponent<ScoreKeeper>();	// a second keeper destroys its own object in Awake
		// The frame wakes both keepers, and the second destroys itself.
		PlayerLoop.Frame();
		keeper.ScoreEvent("bonus", "lap", 500);
		new MessageNewGame();
		Assert.Equal(500, keeper.scoresGame.total);	// queued, not yet delivered
		PlayerLoop.Frame();
		Assert.Equal(0, keeper.scoresGame.total);
		// A destroyed object compares false even though the reference remains.
		Assert.False(gone);
		Assert.Null(gone.scoresGame);	// the destroyed keeper was never told
	}
}
