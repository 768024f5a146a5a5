using UnityEngine;

// One point while GeneratePlot filters a drawn track: v1 the point, v2 a work value, b1 a removal mark.
[System.Serializable]
public struct DataPlot
{
	/// <summary>
	/// A struct, so an element read out of an array is a copy.
	/// </summary>
	public Vector3 v1, v2;
	public bool b1;
}
