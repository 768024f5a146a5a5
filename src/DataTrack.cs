using UnityEngine;

// A track as the Bridge hands it to the race: its control points and the seed of its pickups and props.
[System.Serializable]
public class DataTrack
{
	public Vector3[] controlPoints = new Vector3[0];
	public int seed;
}
