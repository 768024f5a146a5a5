/*
 * While enabled, parents this object to target and circles it about axis in real time, keeping a
 * fixed height above it.
 */
using UnityEngine;

[System.Serializable]
public class RotateAround : MonoBehaviour
{
    public new Transform target;
    public Vector3 axis;
    public float speed;
    public float height;

    public virtual void OnEnable()
    {
        transform.parent = target;
    }

    public virtual void LateUpdate()
    {
        // Dividing by timeScale gives real elapsed time, so 0.01 at timeScale 0.5 becomes 0.02;
        // timeScale 0 gives no turn.
        float unscaledDelta = Time.timeScale > 0 ? Time.deltaTime / Time.timeScale : 0;
        transform.RotateAround(target.position, axis, speed * unscaledDelta);
        // After the turn, the world y is reset to the target's y plus height.
        float newY = target.position.y + height;
        Vector3 position = transform.position;
        position.y = newY;
        transform.position = position;
    }

    public virtual void OnDisable()
    {
        transform.parent = null;
    }
}
