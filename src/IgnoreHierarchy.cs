/*
 * Stops this object's collider from colliding with every other collider under root, which defaults
 * to the top of its own hierarchy. The pairs are set once in Start, so colliders added later are
 * not affected.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Library/Physics/Ignore Hierarchy")]
public class IgnoreHierarchy : MonoBehaviour
{
public Transform root;

public virtual void Start ()
{
    // Without a collider on this object nothing is ignored.
    if (!collider)
    {
        Debug.Log ("IgnoreHierarchy requires a collider");
        return;
    }
    
    var mycollider = collider;
    if (!root)
        root = transform.root;
    
    var colliders = root.GetComponentsInChildren (typeof(Collider));
    foreach (Collider otherCollider in colliders)
    {
        if (mycollider != otherCollider)
            Physics.IgnoreCollision(mycollider, otherCollider);
    }
}

}
