/*
 * Moves this object toward mimicTransform's position and rotation by a fraction of the gap each
 * frame, so it trails the target. A speed of 99 or more snaps to the target.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Library/3D/Mimic Transform Lagged")]
public class MimicTransformLagged : MonoBehaviour
{
    public Transform mimicTransform;
    public bool mimicPosition;
    public float mimicPositionSpeed;
    public bool mimicRotation;
    public float mimicRotationSpeed;
    private Transform transformC;

    public virtual void Awake()
    {
        transformC = transform;
    }

    public MimicTransformLagged()
    {
        mimicPosition = true;
        mimicPositionSpeed = 1f;
        mimicRotation = true;
        mimicRotationSpeed = 1f;
    }

    public virtual void Update()
    {
        if (!mimicTransform) return;
        if (mimicPosition)
        {
            if (mimicPositionSpeed >= 99)
            {
                transformC.position = mimicTransform.position;
            }
            else
            {
                // The fraction is speed times deltaTime; at speed 1 and 60 fps, about 1/60 of the
                // remaining gap is closed per frame.
                transformC.position = Vector3.Lerp(transformC.position, mimicTransform.position, mimicPositionSpeed * Time.deltaTime);
            }
        }
        if (mimicRotation)
        {
            if (mimicRotationSpeed >= 99)
            {
                transformC.rotation = mimicTransform.rotation;
            }
            else
            {
                transformC.rotation = Quaternion.Slerp(transformC.rotation, mimicTransform.rotation, mimicRotationSpeed * Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// Takes boxed values and unboxes each to float.
    /// </summary>
    public virtual void SetSpeeds(object positionSpeed, object rotationSpeed)
    {
        mimicPositionSpeed = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(positionSpeed);
        mimicRotationSpeed = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(rotationSpeed);
    }
}
