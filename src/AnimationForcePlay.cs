using UnityEngine;

[System.Serializable]
public class AnimationForcePlay : MonoBehaviour {
	
	// Use this for initialization
	public virtual void Start () {
		// Plays the default clip on start, whatever the auto-play setting.
		animation.Play();
	}
}
