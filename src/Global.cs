/*
 * Persistent singleton that holds game settings, scales the GUI to screen width, tracks frame time
 * independent of time scale, and drives scene flow between login, title, game and sandbox levels.
 * Awake keeps only the first instance alive across level loads. The flow methods stream a level in
 * before loading it; when the level name is empty, they send a message to the same GameObject
 * instead.
 */
using UnityEngine;
using System;
using System.Collections;

[AddComponentMenu("Global/Global")]
public class Global : MonoBehaviour
{
	public string gameVersion = @"1.0.0";
	public string gameName = @"SomeGame";
	public EnumBuildTarget build = EnumBuildTarget.EvvivanWeb;
	[HideInInspector]
	public EnumPlatform platform;
	public string assetServer = string.Empty;
	public int assetServerVersion;
	public bool debug;
	public bool muteSound;
	public bool muteMusic;
	public float volumeSound = 1;
	public float volumeMusic = 1;
	public bool isSandbox;

	public GUISkin defaultSkin;
	[HideInInspector]
	public Matrix4x4 guiMatrix;

	[HideInInspector]
	public float levelLoadProgress;
	public string levelLogin = @"Login";
	public string levelTitle = @"Title";
	public string levelGame = @"Game";
	[NonSerialized]
	public static float realDeltaTime;
	float lastTime;
	
	[NonSerialized]
	public static Global instance;
	[NonSerialized]
	public static Global use;

	/// <summary>
	/// A second copy destroys itself. The first detaches from any parent, because DontDestroyOnLoad
	/// applies to root objects, then records the OS family. Other platforms leave platform at its
	/// default.
	/// </summary>
	public virtual void Awake()
	{
		if ( instance )
			Destroy( gameObject );
		else
		{
			instance = this;
			use = this;

			transform.parent = null;
			DontDestroyOnLoad( gameObject );
			
			switch ( Application.platform )
			{
				case RuntimePlatform.OSXWebPlayer:
				case RuntimePlatform.OSXEditor:
				case RuntimePlatform.OSXPlayer:
					platform = EnumPlatform.OSX;
					break;
				case RuntimePlatform.WindowsEditor:
				case RuntimePlatform.WindowsPlayer:
				case RuntimePlatform.WindowsWebPlayer:
					platform = EnumPlatform.Windows;
					break;
			}
		}
	}

	public virtual void Start()
	{
		StartCoroutine( CalculateGUIScale() );

		volumeMusic = PlayerPrefs.GetFloat( @"MusicVolume", volumeMusic );
		volumeSound = PlayerPrefs.GetFloat( @"SoundVolume", volumeSound );
	}

	public virtual void ReLaunch()
	{
		Debug.Log( @"InLaunchLevel detected" );
		Application.LoadLevel( @"User" );
		Debug.Log( @"Race level loaded" );
	}

	/// <summary>
	/// Rebuilds guiMatrix once a second against a 1000-pixel reference width; a 1920-wide screen
	/// gives a scale of 1.92.
	/// </summary>
	public virtual IEnumerator CalculateGUIScale()
	{
		while ( true )
		{
			float guiScale = Screen.width / 1000f;
			
			guiMatrix = Matrix4x4.TRS( Vector3.zero, Quaternion.identity, new Vector3( guiScale, guiScale, 1.0f ) );
			
			yield return new WaitForSeconds( 1 );
		}
	}

    /// <summary>
    /// Updates levelLoadProgress each frame while the level is still streaming, then resets it to 0
    /// and loads the level.
    /// </summary>
    public virtual IEnumerator StreamLevel(int id) {
        while (!Application.CanStreamedLevelBeLoaded(id)) {
			levelLoadProgress = Application.GetStreamProgressForLevel(id);
            yield return null;
        }
		levelLoadProgress = 0;
		Application.LoadLevel( id );
	}

    public virtual IEnumerator StreamLevel(string id) {
        while (!Application.CanStreamedLevelBeLoaded(id)) {
			levelLoadProgress = Application.GetStreamProgressForLevel(id);
            yield return null;
        }
		levelLoadProgress = 0;
		Application.LoadLevel( id );
	}

	public virtual void FlowLogin(bool logout) {
		EvvivanLogin.forceLogout = logout;

		StartCoroutine( StreamLevel(levelLogin) );
	}

	public virtual void FlowTitle() {
		if ( levelTitle == String.Empty )
			gameObject.SendMessage( @"_FlowTitle" );
		else
			StartCoroutine( StreamLevel(levelTitle) );
	}

	/// <summary>
	/// Loads the Blank scene and yields one frame before starting the game level.
	/// </summary>
	public virtual IEnumerator FlowGame()
{
		isSandbox = false;
		Application.LoadLevel( @"Blank" );
		yield return null;

		if ( levelGame == String.Empty )
			gameObject.SendMessage( @"_FlowGame" );
		else
			StartCoroutine( StreamLevel(levelGame) );
	}

	public virtual System.Collections.IEnumerator FlowSandbox()
{
		isSandbox = true;

		EvvivanPopup popup = Evvivan.use.ShowPopup( "Sandbox Mode", "Play indefinitely in Sandbox Mode!\n\nAchievements and leaderboards will be disabled.\n\nPress ESC when you've had your fill.", @"Begin" );
		// Waits frame by frame until the popup reference compares equal to null, then proceeds as
		// FlowGame does.
		while ( popup != null )
			yield return null;

		if ( levelGame == String.Empty )
			gameObject.SendMessage( @"_FlowGame" );
		else
			StartCoroutine( StreamLevel(levelGame) );
	}

	public virtual bool CanPlaySandbox()
{
		// Access comes from a subscription, a standalone build or a purchase, checked in that
		// order.
		bool hasAccess = Evvivan.use.profile.subscriber;
		if ( !hasAccess )
			hasAccess = use.build == EnumBuildTarget.EvvivanStandalone;
		if ( !hasAccess )
			hasAccess = Evvivan.use.profile.purchased;

		return hasAccess;
	}

	public virtual void Update()
{
		// Measured from realtimeSinceStartup, so it ignores Time.timeScale. On the first frame
		// lastTime is 0, so the value equals the time since startup.
		realDeltaTime = Time.realtimeSinceStartup - lastTime;
		lastTime = Time.realtimeSinceStartup;

		if ( Input.GetKeyDown( KeyCode.Escape ) && Application.loadedLevelName == levelGame )
			FlowTitle();
	}

	/// <summary>
	/// Counts real time through realDeltaTime, so it still finishes while the game is paused with
	/// timeScale 0.
	/// </summary>
	public virtual IEnumerator WaitForRealSeconds(float time)
{
		float wait = 0;
		while ( wait < time )
		{
			wait += realDeltaTime;
			yield return null;
		}
	}

	public virtual void OnLevelWasLoaded(int id) {
		Time.timeScale = 1;
	}
}
