using UnityEngine;

// Declared for the build; the track generation issue completes Initialize (reading the In* prefs into track).
[System.Serializable]
public class Bridge : MonoBehaviour
{
	public DataTrack track = new DataTrack();
	public float inTrackLength;

	public virtual void Initialize() { }
}
