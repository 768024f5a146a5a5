/*
 * Moves the object in its local x and z by the horizontal and vertical input axes, at speed units
 * per second.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Library/3D/Simple Movement")]
public class SimpleMovement : MonoBehaviour
{
    public float speed;

    public virtual void Update()
    {
        transform.Translate(Input.GetAxis("Horizontal") * Time.deltaTime * speed, 0, Input.GetAxis("Vertical") * Time.deltaTime * speed);
    }
}
