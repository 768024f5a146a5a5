/*
 * Plays named sound events through temporary one-shot AudioSources, either parented to a transform
 * or placed at a world point. Each Play overload starts PlayInternal. PlayInternal checks the
 * event's limits and a global cap, counts the play, spawns PlayOneShot, waits one clip length and
 * then releases the counts. PlayOneShot keeps its source in currentlyPlaying, which StopAll walks.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Sounds/Sound Player")]
public class SoundPlayer : MonoBehaviour
{
	//Default source/volume
	public AudioSource	defaultAudioSource;
	public float		defaultVolume	=	1.0f;
	
	//how many sound events can be playing at once (prevent cluttering of play area)
	public int			maxSoundsPlaying	=	20;
	/// <summary>
	/// Plays currently inside their clip-length window across all events, compared against
	/// maxSoundsPlaying.
	/// </summary>
	private int			numberPlaying;
	
	public SoundEvent[]	sounds;
	
	//events are index by name
	private Hashtable		lookup
				=	new Hashtable();
	private ArrayList		currentlyPlaying
				=	new ArrayList();

	//PlaySound wrapper calls
	public virtual void Awake()
	{	foreach (SoundEvent se in sounds)		lookup[se.name]	=	se;	Messenger.use.Listen("race", this);	}
	public virtual void _StopAllSounds(MessageStopAllSounds msg)	{	StopAll();	}
	public virtual void Play(string name)
	{	StartCoroutine(PlayInternal(name,((!defaultAudioSource) ? transform : defaultAudioSource.transform),Vector3.zero,defaultVolume));	}
	public virtual void Play(string name, float volume)
	{	StartCoroutine(PlayInternal(name,((!defaultAudioSource) ? transform : defaultAudioSource.transform),Vector3.zero,volume));		}
	
	public virtual void Play(string name, AudioSource source)
	{	StartCoroutine(PlayInternal(name,source.transform,Vector3.zero,defaultVolume));		}
	public virtual void Play(string name, AudioSource source, float volume)
	{	StartCoroutine(PlayInternal(name,source.transform,Vector3.zero,volume));			}
	
	public virtual void Play(string name, Transform transform)
	{	StartCoroutine(PlayInternal(name,transform,Vector3.zero,defaultVolume));			}
	public virtual void Play(string name, Transform transform, float volume)
	{	StartCoroutine(PlayInternal(name,transform,Vector3.zero,volume));					}
	
	public virtual void Play(string name, Vector3 position)
	{	StartCoroutine(PlayInternal(name,null,position,defaultVolume));						}
	public virtual void Play(string name, Vector3 position, float volume)
	{	StartCoroutine(PlayInternal(name,null,position,volume));							}

	public virtual void StopAll()
	{
		// Stopping silences the sources only; each PlayOneShot still removes and destroys its
		// source when its timer ends, and the play counts are released only after the full clip
		// length.
		foreach (AudioSource c in currentlyPlaying)
		if ((bool)c){
			c.Stop();		}
	}
	
	//internal function
	private IEnumerator PlayInternal(string name, Transform transform, Vector3 position, float volume)
	{
		if (Global.instance.muteSound)
			yield break;
		//validate
		var @event = (lookup[name] as SoundEvent)		;
		if (@event == null)	{
			Debug.LogWarning("Sound Player tried to play an unknown event: "+name,this);
			yield break;
		}
		//check
		if (!@event.CanBePlayed())
			yield break;
		// Both checks run before anything is reserved, so an early exit has nothing to undo.
		if (numberPlaying >= maxSoundsPlaying)
			yield break;
		//get clip
		var clip = @event.GetClip();
		if (clip == null)
			yield break;
		//register
		@event.BeginPlay();
		numberPlaying++;
		//track position
		if ((bool)transform)
			StartCoroutine(PlayOneShot(transform,clip,volume));
		else	{
			// With no transform, a placeholder at the given position anchors the one-shot and is
			// destroyed after one clip length.
			var go = new GameObject("SoundPlayer PlayeOneShot Position");
			go.transform.position	= position;
			StartCoroutine(PlayOneShot(go.transform,clip,volume));
			Destroy(go, clip.length);
		}
		//wait
		yield return new WaitForSeconds(clip.length);
		//unregister
		@event.EndPlay();
		numberPlaying--;
	}

	private IEnumerator PlayOneShot(Transform transform, AudioClip clip, float volume)
	{
		var go = new GameObject("SoundPlayer PlayOneShot");
		Helpers.SetParentAndPosition(go.transform,transform);
		var source			= (go.AddComponent(typeof(AudioSource)) as AudioSource)		;
		
		source.clip			= clip;
		source.volume		= volume;
		source.Play();
		currentlyPlaying.Add(source);
		//Follow parent and kill source when finished
		var timeLeft		= clip.length;
		while (timeLeft > 0 ){
			// Each frame, pitch follows the time scale through Helpers.RemapRange, with ranges
			// 0..1 and 0.2..1.
			source.pitch	= Helpers.RemapRange(Time.timeScale,0,1,0.2f,1);
			timeLeft		-= Time.deltaTime;
			yield return null;
		}
		// Deregistered before destruction, so StopAll walks only live sources.
		currentlyPlaying.Remove(source);
		Destroy(go);
	}
}
