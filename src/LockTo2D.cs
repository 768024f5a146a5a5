/*
 * Limits a rigidbody to movement in the world XY plane and to rotation about Z. It does this by
 * adding a ConfigurableJoint at Start, and Unlock removes it again.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Library/Physics/Lock to 2D")]
public class LockTo2D : MonoBehaviour
{
private ConfigurableJoint joint;

public virtual void Start ()
{
    var components = GetComponents(typeof(LockTo2D));
    // Only the first LockTo2D on an object stays; later ones destroy themselves.
    if ( components.Length > 1 && components[0] != this )
    {
        Debug.LogWarning("Multiple Lock to 2D components on one object!", this);
        Destroy (this);
        return;
    }
    if (!rigidbody)
    {
        Debug.LogWarning("Lock to 2D needs a Rigidbody!", this);
        return;
    }
    
    // With no connectedBody set, the joint holds the body against the world.
    joint = (ConfigurableJoint)gameObject.AddComponent(typeof(ConfigurableJoint));
    joint.xMotion = ConfigurableJointMotion.Free;
    joint.yMotion = ConfigurableJointMotion.Free;
    joint.zMotion = ConfigurableJointMotion.Locked;
    joint.angularXMotion = ConfigurableJointMotion.Locked;
    joint.angularYMotion = ConfigurableJointMotion.Locked;
    joint.angularZMotion = ConfigurableJointMotion.Free;
    joint.configuredInWorldSpace = true;
}

/// <summary>
/// Destroys the joint along with this component, so the body moves freely again.
/// </summary>
public virtual void Unlock ()
{
    if (joint)
        Destroy(joint);
    Destroy(this);
}
}
