using UnityEngine;
using System.Collections;

// Runs a race level: builds the track, puts the ghosts' recordings on it, begins the race (GameGUI's countdown), times it,
// counts the checkpoints and laps, and finishes it with GameGUI's results; pauses and unpauses.
[System.Serializable]
public class GameDirector : MonoBehaviour
{
	public static GameDirector use;
	public static int PolePosition;
	public static bool userTrack, controlsVisible, raceActive;
	static float firstPlayerTime;	// Pass and Play: the first player's time

	public Bridge bridge;
	public GeneratePath path;
	public GeneratePickups pickups;
	public GenerateProps props;
	public GameGUI gui;
	public Car playerCar;
	public PlayerInput playerInput;
	public AI_Car[] ghosts = new AI_Car[0];
	public float raceTime, lapTime, trackLength;
	public int currentLap = 1;
	public bool isPaused, allowCameraTilt;
	float[] along;	// each track point's distance from the line
	int checkpoint;

	public virtual void Awake()
	{
		use = this;
		raceActive = controlsVisible = false;
		if (MainMenu.Mode == "Pass and Play") PlayerPrefs.SetInt("PlayerNumber", PlayerPrefs.GetInt("PlayerNumber") + 1);
	}

	// The track: the Bridge's (the user's in the User level), then its meshes, pickups and props; the ghosts on it in a Single Race.
	public virtual void Start()
	{
		userTrack = Application.loadedLevelName == "User";
		PolePosition = 0;
		bridge.Initialize();
		path.GenerateMeshes();
		pickups.Generate();
		props.Generate();
		along = new float[path.points.Length + 1];
		for (int i = 0; i < path.points.Length; i++) along[i + 1] = along[i] + Vector3.Distance(path.points[i].center, path.GetPoint(i + 1).center);
		trackLength = along[path.points.Length];
		if (MainMenu.Mode != "Single Race")
		{
			foreach (AI_Car ghost in ghosts) ghost.gameObject.SetActive(false);
			ghosts = new AI_Car[0];
		}
		// Each ghost in its lane; its recording was made on a track 2000 long, so it takes longer on a longer one.
		for (int i = 0; i < ghosts.Length; i++)
			foreach (DataGhost.Point p in ghosts[i].data.points)
			{
				p.position = OnTrack(p.racePosition * trackLength, (i - 1) * 3f);
				p.raceTime *= trackLength / 2000;
			}
		Messenger.use.Listen("race", this);
		StartCoroutine(Begin());
	}

	// The course, mode and laps show for a while, then GameGUI counts down.
	IEnumerator Begin()
	{
		yield return new WaitForSeconds(2);
		new MessageRaceBegin();
	}

	// The track point before the distance along the track (any lap), and a point on the track there, right of its centre line.
	public virtual TrackPoint PointAt(float distance)
	{
		float d = Mathf.Repeat(distance, trackLength);
		int i = System.Array.BinarySearch(along, d);
		return path.points[Mathf.Min(i < 0 ? ~i - 1 : i, path.points.Length - 1)];
	}

	public virtual Vector3 OnTrack(float distance, float side)
	{
		TrackPoint p = PointAt(distance);
		Vector3 next = path.GetPoint(p.index + 1).center;
		float past = Mathf.Repeat(distance, trackLength) - along[p.index];
		return p.center + (next - p.center).normalized * past - p.side * side;
	}

	public virtual void Update()
	{
		if (!raceActive) return;
		raceTime += Time.deltaTime;
		float position = playerCar.racer.position;
		if (checkpoint < path.checkpoints.Length && position >= currentLap - 1 + along[path.checkpoints[checkpoint].index] / trackLength)
			new MessageCheckpointComplete(new RaceCheckpoint { trackPoint = path.checkpoints[checkpoint++] });
		if (position < currentLap) { lapTime += Time.deltaTime; return; }

		// The lap's time as its row last showed it (GameGUI's LateUpdate shows only the current lap); this frame starts the next.
		new MessageLapComplete(currentLap, lapTime);
		gui.ShowText(Language.Get("LAP") + " " + currentLap, Helpers.FormatTimePrecise(lapTime));
		checkpoint = 0;
		if (currentLap < MainMenu.Laps)
		{
			if (MainMenu.Mode == "Single Race") gui.StartCoroutine(gui.ShowRanking());
			currentLap++;
			lapTime = Time.deltaTime;
			return;
		}
		new MessageRaceComplete();
		gui.Finish();
		if (MainMenu.Mode == "Pass and Play" && PlayerPrefs.GetInt("PlayerNumber") == 1) firstPlayerTime = raceTime;
		else if (MainMenu.Mode == "Pass and Play") PolePosition = raceTime > firstPlayerTime ? 1 : 0;
		gui.StartCoroutine(gui.ShowResults());
	}

	public virtual void _CarCrashed(MessageCarCrashed msg)
	{
		print("CAR CRASHED");
		gui.StartCoroutine(gui.CrashSequence());
	}

	public virtual void Pause()
	{
		isPaused = true;
		Time.timeScale = 0;
		gui.ShowPause();
	}

	// GameGUI's 3-2-1 in real seconds, then time runs again.
	public virtual IEnumerator Unpause()
	{
		gui.StartCoroutine(gui.HidePause());
		yield return Global.use.StartCoroutine(Global.use.WaitForRealSeconds(3));
		Time.timeScale = 1;
		isPaused = false;
	}

	public virtual void EnableControl() { raceActive = controlsVisible = true; }

	// The control stops; quitting from the pause menu goes back to the garage.
	public virtual void SetFinished()
	{
		raceActive = controlsVisible = false;
		if (isPaused) gui.Garage();
	}
}
