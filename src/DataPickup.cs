/*
 * Pairs a pickup's track point with its world position, as plain data.
 */
using UnityEngine;

[System.Serializable]
public class DataPickup
{
	public TrackPoint point;
	public Vector3 position;
}
