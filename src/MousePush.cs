/*
 * On a left click, casts a ray from the main camera through the mouse and pushes any rigidbody it
 * hits along the camera's forward axis with force.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MousePush : MonoBehaviour
{
public float force = 5000;

public virtual void Update ()
{
    if (Input.GetMouseButtonDown (0))        // If left mouse clicked
    {
        var ray = Camera.main.ScreenPointToRay (Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast (ray, out hit) && hit.rigidbody)
            hit.rigidbody.AddForceAtPosition (Camera.main.transform.forward * force, hit.point);
    }
}
}
