/*
 * Sets the AudioSource volume from the SoundVolume preference at Start and on each
 * ReAdjustSoundVolume call; a missing key gives 0.
 */
using UnityEngine;


[System.Serializable]
public class SoundVolume : MonoBehaviour
{
	public AudioSource AudioComp;

	// Use this for initialization
	public virtual void Start ()
	{
		AudioComp.volume = PlayerPrefs.GetFloat("SoundVolume");
	}
	
	public virtual void ReAdjustSoundVolume()
	{
		AudioComp.volume = PlayerPrefs.GetFloat("SoundVolume");
	}
}
