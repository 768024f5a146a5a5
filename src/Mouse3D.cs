/*
 * Awake stores this object's transform in a shared static, and each frame it is moved onto the
 * camera ray through the mouse cursor.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Library/3D/Mouse 3D")]
public class Mouse3D : MonoBehaviour
{
    [System.NonSerialized]
    public static Transform mouse;

    public virtual void Awake()
    {
        mouse = transform;
    }

    public virtual void Update()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // The point lies along the ray at the distance that Helpers.DistanceRayPlane returns for
        // normal Vector3.forward and value 0.
        mouse.position = ray.GetPoint(Helpers.DistanceRayPlane(ray, Vector3.forward, 0));
    }
}
