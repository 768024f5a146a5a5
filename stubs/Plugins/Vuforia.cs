// Stand-in for the Vuforia (QCAR) augmented-reality plug-in: written from the game's calls. No camera image: the host or a test sets what the camera tracks.
using System.Collections.Generic;
using UnityEngine;

public interface ITrackerEventHandler { void OnTrackablesUpdated(); }
public interface ITrackableEventHandler { void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus); }

// Tells its handlers every frame that the trackables were updated.
public class QCARBehaviour : MonoBehaviour
{
	readonly List<ITrackerEventHandler> handlers = new List<ITrackerEventHandler>();
	public void RegisterTrackerEventHandler(ITrackerEventHandler h) { if (!handlers.Contains(h)) handlers.Add(h); }
	public void Update() { foreach (ITrackerEventHandler h in handlers.ToArray()) h.OnTrackablesUpdated(); }
}

public class QCARManager
{
	static QCARManager instance;
	public static QCARManager Instance { get { return instance ?? (instance = new QCARManager()); } }
	Camera cam;
	// The camera of the scene's ARCamera object unless one was set.
	public Camera ARCamera { get { if (!cam) { GameObject go = GameObject.Find("ARCamera"); cam = go ? go.camera : null; } return cam; } set { cam = value; } }
}

// A tracked image; the host or a test moves its transform and sets its status, and its handlers are told of each change.
public class TrackableBehaviour : MonoBehaviour
{
	public enum Status { UNKNOWN, NOT_FOUND, DETECTED, TRACKED }
	readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
	Status status = Status.UNKNOWN;
	public Status CurrentStatus { get { return status; } }
	public void RegisterTrackableEventHandler(ITrackableEventHandler h) { if (!handlers.Contains(h)) handlers.Add(h); }
	public void OnTrackerUpdate(Status newStatus)
	{
		Status prev = status; status = newStatus;
		if (prev != newStatus) foreach (ITrackableEventHandler h in handlers.ToArray()) h.OnTrackableStateChanged(prev, newStatus);
	}
}
