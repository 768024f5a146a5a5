/*
 * Sets the rigidbody's center of mass, in local coordinates, in Awake.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Library/Physics/Set Center of Mass")]
public class SetCenterOfMass : MonoBehaviour
{
public Vector3 centerOfMass = Vector3.zero;

public virtual void Awake ()
{
    rigidbody.centerOfMass = centerOfMass;
}
}
