using UnityEngine;
using System;

[System.Serializable]
public class SensorEnterComponent : MonoBehaviour
{
public string componentName;
private Type componentType;

public GameObject sendTo;
public string sendMessage = "SensorComponent";

public virtual void Start ()
{
    // Type.GetType needs the full type name. An unknown name gives null, and the sensor then sends
    // nothing.
    componentType = Type.GetType( componentName );
}

public virtual void OnTriggerEnter( Collider col )
{
    // Only compatiable with rigidbodies, but that is something we can actually check!
    if( componentType != null && col.attachedRigidbody && col.attachedRigidbody.GetComponent(componentType) )
        sendTo.SendMessage(sendMessage, col);
}
}
