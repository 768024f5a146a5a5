// Stand-in for the Unity engine's sound and animation components (AudioSource, AudioClip, Animation): written from the
// game's calls, not Unity's code. Nothing is heard; a play is logged and a source plays for its clip's length.
namespace UnityEngine
{
	public sealed class AudioClip : Object { public float length { get; set; } }

	public sealed class AudioSource : Behaviour
	{
		float playingUntil = -1;
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		// Sound runs in real time, whatever the time scale.
		public bool isPlaying { get { return playingUntil > Time.realtimeSinceStartup; } }
		public void Play()
		{
			if (!clip) return;
			playingUntil = Time.realtimeSinceStartup + clip.length;
			Debug.Log("Play " + clip.name);
		}
		public void Stop() { playingUntil = -1; }
		public void PlayOneShot(AudioClip clip) { if (clip) Debug.Log("Play " + clip.name); }
	}

	public sealed class Animation : Behaviour
	{
		public bool Play() { Debug.Log("Play animation " + name); return true; }
		public void Stop() { }
	}
}
