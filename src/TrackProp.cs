/*
 * Prop with a radius used by the generator's overlap checks and an optional clearance collider;
 * when selected, it draws that radius as a translucent red sphere.
 */
using UnityEngine;

[System.Serializable]
public class TrackProp : MonoBehaviour
{
	public float radius = 3f;
    public Collider clearance;

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Color g = Gizmos.color;
        g.a = .25f;
        Gizmos.color = g;
        Gizmos.DrawSphere(transform.position, radius);
    }
}
