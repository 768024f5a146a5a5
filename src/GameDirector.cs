using UnityEngine;
using System.Collections;

// Builds the track when a race level starts; the race issue completes the race (countdown, laps, timing, finish).
[System.Serializable]
public class GameDirector : MonoBehaviour
{
	public static GameDirector use;
	public static int PolePosition;
	public static bool userTrack, controlsVisible, raceActive;

	public Bridge bridge;
	public GeneratePath path;
	public GeneratePickups pickups;
	public GenerateProps props;
	public Car playerCar;
	public PlayerInput playerInput;
	public AI_Car[] ghosts = new AI_Car[0];
	public float raceTime, lapTime;
	public int currentLap;
	public bool isPaused, allowCameraTilt;

	public virtual void Awake() { use = this; }

	// The track: the Bridge's (the user's in the User level), then its meshes, pickups and props.
	public virtual void Start()
	{
		userTrack = Application.loadedLevelName == "User";
		bridge.Initialize();
		path.GenerateMeshes();
		pickups.Generate();
		props.Generate();
	}

	public virtual void Pause() { isPaused = true; }

	public virtual IEnumerator Unpause() { isPaused = false; yield break; }

	public virtual void EnableControl() { }

	public virtual void SetFinished() { }
}
