/*
 * Forwards each trigger entry to sendTo as a message carrying the entering collider.
 */
using UnityEngine;

[System.Serializable]
public class SensorEnter : MonoBehaviour
{
public GameObject sendTo;
public string sendMessage = "SensorAll";

public virtual void OnTriggerEnter( Collider col )
{
    sendTo.SendMessage(sendMessage, col);
}
}
