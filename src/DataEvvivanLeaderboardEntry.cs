/*
 * Holds one leaderboard row, with rank and score kept as strings rather than numbers.
 */
using UnityEngine;

[System.Serializable]
public class DataEvvivanLeaderboardEntry {

	public int    id;
	public string rank;
	public string score;
	public string name;


}
