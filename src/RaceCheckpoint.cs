/*
 * Pairs a track point with a flag that marks it as a lap checkpoint.
 */
using UnityEngine;

[System.Serializable]
public class RaceCheckpoint {
	public TrackPoint trackPoint;
	public bool isLap;
}
