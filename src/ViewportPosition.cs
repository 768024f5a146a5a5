/*
 * Places the object at Awake at a viewport point of guiCamera, shifted by the renderer's bounds so
 * a chosen edge or corner, not the centre, lands there. OnDrawGizmosSelected reverses the same
 * shift to mark that anchor point with a red sphere.
 */
using UnityEngine;


[System.Serializable]
public class ViewportPosition : MonoBehaviour
{
    public Vector3 viewportPosition;
    public Camera guiCamera;
    public BoundsType type = BoundsType.Center;
    public float gizmoSize = 1f;

    public virtual void Awake()
    {
        // The local z is used as the camera distance, because ViewportToWorldPoint reads z as
        // world units in front of the camera.
        viewportPosition.z = transform.localPosition.z;
        var position = guiCamera.ViewportToWorldPoint(viewportPosition);

        // Without a renderer there are no bounds, so the centre is placed on the point.
        if (renderer) {
            switch (type) {
            // Offsets use world-space half sizes; for example, with extents.x of 2, CenterRight
            // puts the centre 2 units right of the point, so the left edge sits on it.
            case BoundsType.CenterRight:
                position.x += renderer.bounds.extents.x;
                break;
            case BoundsType.CenterLeft:
                position.x -= renderer.bounds.extents.x;
                break;
            case BoundsType.TopRight:
                position.x += renderer.bounds.extents.x;
                position.y -= renderer.bounds.extents.y;
                break;
            case BoundsType.TopCenter:
                position.y -= renderer.bounds.extents.y;
                break;
            case BoundsType.TopLeft:
                position.x -= renderer.bounds.extents.x;
                position.y -= renderer.bounds.extents.y;
                break;
            case BoundsType.BottomRight:
                position.x += renderer.bounds.extents.x;
                position.y += renderer.bounds.extents.y;
                break;
            case BoundsType.BottomCenter:
                position.y += renderer.bounds.extents.y;
                break;
            case BoundsType.BottomLeft:
                position.x -= renderer.bounds.extents.x;
                position.y += renderer.bounds.extents.y;
                break;
            default: break;
            }
        }


        transform.position = position;
        // Restores the original local z, which the world placement above may have changed.
        transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y, viewportPosition.z);
    }

    public virtual void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        var position = transform.position;

        if (renderer) {
            // Each case is the mirror of the one in Awake, taking the sphere from the centre back
            // to the anchor point.
            switch (type) {
            case BoundsType.CenterRight:
                position.x -= renderer.bounds.extents.x;
                break;
            case BoundsType.CenterLeft:
                position.x += renderer.bounds.extents.x;
                break;
            case BoundsType.TopRight:
                position.x -= renderer.bounds.extents.x;
                position.y += renderer.bounds.extents.y;
                break;
            case BoundsType.TopCenter:
                position.y += renderer.bounds.extents.y;
                break;
            case BoundsType.TopLeft:
                position.x += renderer.bounds.extents.x;
                position.y += renderer.bounds.extents.y;
                break;
            case BoundsType.BottomRight:
                position.x -= renderer.bounds.extents.x;
                position.y -= renderer.bounds.extents.y;
                break;
            case BoundsType.BottomCenter:
                position.y -= renderer.bounds.extents.y;
                break;
            case BoundsType.BottomLeft:
                position.x += renderer.bounds.extents.x;
                position.y -= renderer.bounds.extents.y;
                break;
            default: break;
            }
        }


        Gizmos.DrawSphere(position,gizmoSize);
    }
}
