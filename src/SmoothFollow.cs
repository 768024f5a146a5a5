/*
 * Places the camera behind and above target, easing its yaw and height toward the target's, then
 * aims it at the target. Only yaw is taken from the target; pitch and roll come from LookAt.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow : MonoBehaviour
{
    public new Transform target;
    public float distance;
    public float height;
    public float heightDamping;
    public float rotationDamping;
    public float cameraGroundOffset;

    public SmoothFollow()
    {
        distance = 10f;
        height = 5f;
        heightDamping = 2f;
        rotationDamping = 3f;
        cameraGroundOffset = 5f;
    }

    public virtual void LateUpdate()
    {
        if (!target) return;
        float wantedRotationAngle = target.eulerAngles.y;
        float wantedHeight = target.position.y + height;
        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;
        // LerpAngle takes the short way across 360, so 350 toward 10 goes through 0.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
        Quaternion newRot = Quaternion.Euler(0, currentRotationAngle, 0);
        transform.position = target.position;
        // Rotated forward times distance puts the camera behind the target; for a yaw of 90 it
        // sits 10 units toward -x.
        transform.position -= newRot * Vector3.forward * distance;
        float newY = currentHeight;
        Vector3 position = transform.position;
        // Height comes from the damped value, not from the target's own height.
        position.y = newY;
        transform.position = position;
        transform.LookAt(target);
    }
}
