/*
 * Applies a custom gravity vector to a rigidbody every physics step as an acceleration, so mass
 * does not change the result. rigidbodyC is only assigned in Main, and Start and FixedUpdate
 * dereference it, so Main has to run before them.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Library/Physics/Object Gravity")]
public class ObjectGravity : MonoBehaviour
{
public Vector3 gravity = new Vector3 (0, -9.81f, 0);

private Rigidbody rigidbodyC;

public virtual void Start ()
{
    if (rigidbodyC.useGravity)
        Debug.LogWarning("UserGravity and real gravity are both on this object", this);
}

public virtual void FixedUpdate ()
{
    rigidbodyC.AddForce (gravity, ForceMode.Acceleration);
}

public virtual void Main ()
{
    rigidbodyC = rigidbody;
}
}
