using UnityEngine;

[System.Serializable]
public class SoundEvent
{
	public string		name;
	
	public int			simultaneousLimit	=	1;	//maximum number of sounds of this type that can be playing at any one time
	private int			numberPlaying;
	
	public float		minimumOverlap;		//minimum amount of overlap between two sounds of the same type. ie if set to 1, they should probably be played exactly back to back
	private float		nextAllowedPlay;
	
	public AudioClip[]	clips;
	
	private AudioClip	currentClip;
	
	//internal functions
	public virtual bool CanBePlayed()
	{	return ((simultaneousLimit == 0 || numberPlaying < simultaneousLimit) && Time.realtimeSinceStartup > nextAllowedPlay);	}
	
	public virtual AudioClip GetClip()
	{
		if (clips.Length == 0)	return null;
		currentClip = clips[Random.Range(0,clips.Length)];
		return currentClip;
	}
	
	public virtual void BeginPlay()
	{
		numberPlaying++;
		// GetClip must run first, e.g. a 2 s clip with minimumOverlap 0.5 allows the next play
		// after 1 s.
		nextAllowedPlay = Time.realtimeSinceStartup + currentClip.length * minimumOverlap;
	}
	
	public virtual void EndPlay()
	{
		numberPlaying--;
		currentClip = null;
	}
}
