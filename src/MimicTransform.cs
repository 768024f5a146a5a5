/*
 * Each frame, copies the rotation and position of mimicTransform onto this object, each shifted by
 * set offsets. When the all-axes flags are off, only the chosen axes follow the target.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Library/3D/Mimic Transform")]
public class MimicTransform : MonoBehaviour
{
    public Transform mimicTransform;
    public bool mimicPosition;
    public bool mimicPositionX;
    public bool mimicPositionY;
    public bool mimicPositionZ;
    public bool mimicRotation;
    public bool mimicRotationX;
    public bool mimicRotationY;
    public bool mimicRotationZ;
    public Vector3 localPositionOffset;
    public Vector3 worldPositionOffset;
    public Vector3 rotationOffset;
    private Transform transformC;

    public MimicTransform()
    {
        // With both all-axes flags on by default, the per-axis flags have no effect until these
        // are switched off.
        mimicPosition = true;
        mimicRotation = true;
        localPositionOffset = Vector3.zero;
        worldPositionOffset = Vector3.zero;
        rotationOffset = Vector3.zero;
    }

    public virtual void Awake()
    {
        transformC = transform;
    }

    public virtual void Update()
    {
        if (mimicRotation)
        {
            Vector3 rotation = mimicTransform.rotation.eulerAngles + rotationOffset;
            Quaternion newRotation = transform.rotation;
            newRotation.eulerAngles = rotation;
            transform.rotation = newRotation;
        }
        else
        {
            // Axes that are not mimicked are set to 0 rather than kept, and rotationOffset is then
            // added to all three.
            transform.eulerAngles = new Vector3((mimicRotationX ? mimicTransform.eulerAngles.x : 0), (mimicRotationY ? mimicTransform.eulerAngles.y : 0), (mimicRotationZ ? mimicTransform.eulerAngles.z : 0)) + rotationOffset;
        }
        // The local offset turns with the target; for a target facing +x, an offset of (0,0,1)
        // places the point one unit along +x.
        Vector3 target = mimicTransform.position + mimicTransform.rotation * localPositionOffset + worldPositionOffset;
        if (mimicPosition)
        {
            transform.position = target;
        }
        else
        {
            if (mimicPositionX)
            {
                // Each axis re-reads the current position, so only that one component changes.
                Vector3 positionX = transform.position;
                positionX.x = target.x;
                transform.position = positionX;
            }
            if (mimicPositionY)
            {
                Vector3 positionY = transform.position;
                positionY.y = target.y;
                transform.position = positionY;
            }
            if (mimicPositionZ)
            {
                Vector3 positionZ = transform.position;
                positionZ.z = target.z;
                transform.position = positionZ;
            }
        }
    }
}
