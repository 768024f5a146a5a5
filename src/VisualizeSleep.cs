/*
 * In the editor, draws a small sphere at the object's position for its rigidbody: green while the
 * body is asleep and red while it is awake.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Library/Physics/Visualize Sleep")]
public class VisualizeSleep : MonoBehaviour
{
public virtual void OnDrawGizmos ()
{
    if (rigidbody)
    {
        Gizmos.color = rigidbody.IsSleeping () ? Color.green : Color.red;
        Gizmos.DrawSphere (transform.position, 0.2f);
    }
}
}
