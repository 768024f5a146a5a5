using UnityEngine;


/// <summary>
/// This MonoBehaviour registers itself at the QCARBehaviour as a tracker event handler
/// and is notified whenever the trackables have been updated.
/// </summary>
public class TrackerEventHandler : MonoBehaviour, ITrackerEventHandler
{
    #region MONOBEHAVIOUR_METHODS
    /// <summary>
    /// Registration happens only when a QCARBehaviour is on the same object.
    /// </summary>
    void Start()
    {
        QCARBehaviour QCAR = base.GetComponent<QCARBehaviour>();
        
        if (QCAR)
        {
            QCAR.RegisterTrackerEventHandler(this);
        }
    }
    #endregion // MONOBEHAVIOUR_METHODS
    
    #region TRACKER_EVENT_HANDLING
    /// <summary>
    /// called when the trackables have been updated
    /// </summary>
    public void OnTrackablesUpdated() {
        // The status of whichever TrackableBehaviour FindObjectOfType returns is copied for
        // PlayerIsDrawingARPath to poll.
        TrackEditorManager.Instance.mTrackableBehavior = ((TrackableBehaviour)FindObjectOfType(typeof(TrackableBehaviour))).CurrentStatus;
    }

    #endregion // TRACKER_EVENT_HANDLING
}
