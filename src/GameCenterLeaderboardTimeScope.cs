/*
 * Three leaderboard time scopes, Today, Week and AllTime, which take the default values 0, 1 and
 * 2.
 */
using UnityEngine;


// https://developer.apple.com/library/ios/documentation/NetworkingInternet/Conceptual/GameKit_Guide/LeaderBoards/LeaderBoards.html#//apple_ref/doc/uid/TP40008304-CH7-SW1


	public enum GameCenterLeaderboardTimeScope
	{
		Today,
		Week,
		AllTime
	}
