/*
 * Turns the object about its local axis by speed degrees per second, once per physics step.
 */
using UnityEngine;

[System.Serializable]
public class RotateSimple : MonoBehaviour
{
    public Vector3 axis;
    public float speed;
    private Transform transformC;

    public RotateSimple()
    {
        axis = Vector3.forward;
        speed = 1f;
    }

    public virtual void Start()
    {
        transformC = transform;
    }

    /// <summary>
    /// Within FixedUpdate, Time.deltaTime returns the fixed timestep.
    /// </summary>
    public virtual void FixedUpdate()
    {
        transformC.Rotate(axis, speed * Time.deltaTime);
    }
}
