// Stand-in for the Vuforia (QCAR) augmented-reality plug-in: written from the game's calls. No camera image: the host or a test sets what the camera tracks.
using System.Collections.Generic;
using UnityEngine;

public interface ITrackerEventHandler { void OnTrackablesUpdated(); }

// Every frame: updates the trackables from what the device's camera sees (nothing while the AR camera is off), then tells its handlers.
public class QCARBehaviour : MonoBehaviour
{
	readonly List<ITrackerEventHandler> handlers = new List<ITrackerEventHandler>();
	public void RegisterTrackerEventHandler(ITrackerEventHandler h) { if (!handlers.Contains(h)) handlers.Add(h); }
	public void Update()
	{
		Camera cam = QCARManager.Instance.ARCamera;
		foreach (TrackableBehaviour t in FindObjectsOfType(typeof(TrackableBehaviour))) t.Track(cam && cam.enabled);
		foreach (ITrackerEventHandler h in handlers.ToArray()) h.OnTrackablesUpdated();
	}
}

public class QCARManager
{
	static QCARManager instance;
	public static QCARManager Instance { get { return instance ?? (instance = new QCARManager()); } }
	Camera cam;
	// The camera of the scene's ARCamera object.
	public Camera ARCamera { get { if (!cam) { GameObject go = GameObject.Find("ARCamera"); cam = go ? go.camera : null; } return cam; } }
}

// A tracked image.
public class TrackableBehaviour : MonoBehaviour
{
	public enum Status { UNKNOWN, NOT_FOUND, DETECTED, TRACKED }
	public Status CurrentStatus { get; private set; }
	// What the device's camera sees of it, as the host or a test sets it: its status and, once detected, its place in the world.
	public Status seen = Status.NOT_FOUND;
	public Vector3 seenAt;
	internal void Track(bool cameraOn) { if (cameraOn && seen >= Status.DETECTED) transform.position = seenAt; CurrentStatus = cameraOn ? seen : Status.NOT_FOUND; }
}
