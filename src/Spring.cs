/*
 * Joins two rigidbodies with a damped spring between an anchor point on each, both given in local
 * space. Start fills in a rest length if needed and caches the transforms. FixedUpdate then pushes
 * both bodies with equal and opposite forces along the line between the anchors.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Library/Physics/Spring")]
public class Spring : MonoBehaviour
{
public Vector3 anchor = Vector3.zero;

public Rigidbody connectedBody;

public Vector3 connectedAnchor = Vector3.zero;

/// <summary>
/// A negative value makes Start use the anchors' starting distance as the rest length.
/// </summary>
public float length = -1;

public float strength = 5;

public float dampening = 1;

public bool drawDebug = false;

private Transform transformC;
private Transform connectedTransformC;
private Rigidbody rigidbodyC;

public virtual void Start ()
{
    if (length < 0)
        length = Vector3.Distance(connectedBody.transform.TransformPoint(connectedAnchor), transform.TransformPoint(anchor));
    transformC = transform;
    connectedTransformC = connectedBody.transform;
    rigidbodyC = rigidbody;
}

public virtual void FixedUpdate ()
{
    var pointA = transformC.TransformPoint (anchor);
    var pointB = connectedTransformC.TransformPoint (connectedAnchor);
    // diff points from this anchor to the connected anchor, so a positive strengthForce
    // (stretched) pulls the two together, and a negative one (compressed) pushes them apart.
    var diff = pointB - pointA;
    var normal = diff.normalized;
    var strengthForce = (diff.magnitude - length) * strength;
    
    // Relative velocity along the spring line. Example: length 2, distance 3 and strength 5 give
    // strengthForce 5. A separation speed of 4 gives a damping of 4 and a total of 9; a speed of 7
    // is capped at 5 for a total of 10.
    var dampeningForce = Vector3.Dot (normal, connectedBody.velocity - rigidbodyC.velocity);
    dampeningForce *= dampening;
    if (dampeningForce > strengthForce)
    {
        dampeningForce = strengthForce;
    }
    rigidbodyC.AddForceAtPosition (normal * strengthForce + normal * dampeningForce, pointA);
    connectedBody.AddForceAtPosition (-normal * strengthForce + -normal * dampeningForce, pointB);
    
    if (drawDebug)
    {
        // The rays are drawn at a scale of 0.2 to keep them readable.
        Debug.DrawRay(connectedBody.transform.TransformPoint(connectedAnchor), normal * -strengthForce * 0.2f, Color.green);
        Debug.DrawRay(connectedBody.transform.TransformPoint(connectedAnchor), normal * -dampeningForce * 0.2f, Color.blue);
        Debug.DrawRay(transform.TransformPoint(anchor), normal * strengthForce * 0.2f, Color.green);
        Debug.DrawRay(transform.TransformPoint(anchor), normal * dampeningForce * 0.2f, Color.blue);
        Debug.DrawLine(transform.TransformPoint(anchor), connectedBody.transform.TransformPoint(connectedAnchor));
    }
}
}
