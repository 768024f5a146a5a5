/// <summary>
/// How a score is shown: plain, commas, money, time or percent.
/// </summary>
public enum ScoreDisplayFormat { Default, Commas, Money, Time, Percent }
