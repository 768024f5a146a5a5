/*
 * Holds named layer indices and builds layer bitmasks. Track and GUI share index 9.
 */
using UnityEngine;

[System.Serializable]
public class Layers : MonoBehaviour {
	static public int IgnoreRaycast = 2;
	static public int Track = 9;
	static public int GUI = 9;
	static public int TrackCollide = 14;
	static public int TrackDirt = 13;
	static public int Barriers = 11;
	static public int Wheel = 15;
	static public int Boost = 17;
	static public int Ground = 18;

	static public LayerMask CreateInclusiveMask(int[] layers)
	{
	    int mask = 0;
	    for(int i = 0; i < layers.Length; i++)
	    {
	        // Masks the index with 0x1F so the shift stays within 0–31. For example, layers 9 and
	        // 14 give 0x4200.
	        mask |= 1 << (layers[i] & 0x1F);
	    }
	    return mask;
	}
 	
	static public LayerMask CreateExclusiveMask(int[] layers)
	{
	    int mask = 0;
	    for(int i = 0; i < layers.Length; i++)
	    {
	        mask |= 1 << (layers[i] & 0x1F);
	    }
	    // Inverting selects every layer except those listed. An empty array yields a mask of all
	    // layers.
	    return ~mask;
	}
}
