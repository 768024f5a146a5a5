/*
 * Each physics step, turns this rigidbody by the same rotation its target made since the previous
 * step. lastRotation is seeded in Main, so Main must run before FixedUpdate.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Library/Physics/Rigidbody Mimic Rotation")]
[RequireComponent(typeof(Rigidbody))]
public class RigidbodyMimicRotation : MonoBehaviour
{
public Transform target;

private Quaternion lastRotation;

public virtual void FixedUpdate ()
{
    // Inverse(last) * current is the target's rotation change in its own local frame, and it is
    // applied on the right of this body's rotation.
    var negateDiff = Quaternion.Inverse(lastRotation) * target.rotation;
    lastRotation = target.rotation;

    rigidbody.MoveRotation(transform.rotation * negateDiff);
}
    
public virtual void Main ()
{
    lastRotation = target.rotation;
}
}
