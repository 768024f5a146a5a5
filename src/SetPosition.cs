/*
 * Keeps the object at followThis plus offset each frame, with the chosen world axes replaced by
 * fixed values. It can first detach from its parent so that parent moves don't carry it.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Library/3D/Set Position")]
public class SetPosition : MonoBehaviour
{
    public Transform followThis;
    public bool breakParent;
    public Vector3 offset;
    public bool xOverride;
    public bool yOverride;
    public bool zOverride;
    public Vector3 overridePosition;
    private Transform transformC;

    public SetPosition()
    {
        breakParent = true;
    }

    public virtual void Awake()
    {
        transformC = transform;
        // Runs once in Awake; after that, the position is set in world space each frame.
        if (breakParent) transformC.parent = null;
    }

    public virtual void Update()
    {
        Vector3 newPosition = followThis.position + offset;
        // The overrides are applied after the offset, so an overridden axis ignores both
        // followThis and offset.
        if (xOverride) newPosition.x = overridePosition.x;
        if (yOverride) newPosition.y = overridePosition.y;
        if (zOverride) newPosition.z = overridePosition.z;
        transformC.position = newPosition;
    }
}
