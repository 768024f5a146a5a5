/*
 * Each frame, moves the object toward dest by the fraction speed times deltaTime of the remaining
 * gap.
 */
using UnityEngine;

[System.Serializable]
public class MoveTo : MonoBehaviour
{
    public float speed;
    public Vector3 dest;

    public virtual void LateUpdate()
    {
        if (Vector3.Distance(transform.position, dest) < speed * Time.deltaTime)
        {
            // Once it is within one step, it snaps to dest, and the move below then adds nothing.
            transform.position = dest;
        }
        transform.position = transform.position + (dest - transform.position) * speed * Time.deltaTime;
    }
}
