/*
 * Each frame, pins the chosen world position axes to fixed values and leaves the others as they
 * are.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Library/3D/Override Position")]
public class OverridePosition : MonoBehaviour
{
    public bool xOverride;
    public bool yOverride;
    public bool zOverride;
    public float xPosition;
    public float yPosition;
    public float zPosition;
    private Transform transformC;

    public virtual void Awake()
    {
        transformC = transform;
    }

    public virtual void Update()
    {
        // Unchecked axes keep the value read here, so anything else moving the object still moves
        // it on those axes.
        Vector3 newPosition = transformC.position;
        if (xOverride) newPosition.x = xPosition;
        if (yOverride) newPosition.y = yPosition;
        if (zOverride) newPosition.z = zPosition;
        transformC.position = newPosition;
    }
}
