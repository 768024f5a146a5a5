/*
 * While a collider stays inside this trigger, sends sendMessage to sendTo every physics step with
 * that collider. Colliders on Layers.IgnoreRaycast are skipped when ignoreDefaultLayer is set, and
 * so are colliders listed in ignore.
 */
using UnityEngine;

[System.Serializable]
public class SensorStay : MonoBehaviour
{
public GameObject sendTo;
public string sendMessage = "SensorAll";
public bool ignoreDefaultLayer = true;
public Collider[] ignore;

public virtual void OnTriggerStay( Collider col )
{
    if (ignoreDefaultLayer && col.gameObject.layer == Layers.IgnoreRaycast)
    {
        return;
    }
    foreach (Collider ignoreCollider in ignore)
    {
        if (col == ignoreCollider)
            return;
    }
    sendTo.SendMessage(sendMessage, col);
}
}
