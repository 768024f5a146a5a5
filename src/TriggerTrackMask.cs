/*
 * Keeps one list of the GameObjects inside this trigger whose layer is in the layer mask. Enter
 * and Exit apply the same filters, so an object is only removed under the same rules that added
 * it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Library/Physics/Trigger Track Mask")]
public class TriggerTrackMask : MonoBehaviour
{

public bool trackOtherTriggers = false;
public LayerMask layer;
public Collider[] ignoreColliders;

private ArrayList objects = new ArrayList();
/// <summary>
/// Passes the list through Helpers.ClearArrayListNulls and returns the stored list itself, not a
/// copy.
/// </summary>
public virtual ArrayList GetObjects()
{
    Helpers.ClearArrayListNulls(objects);
    return objects;
}
/// <summary>
/// The layer argument is ignored and the whole masked list is returned; this overload has the same
/// signature as TriggerTrackByLayer.GetObjects.
/// </summary>
public virtual ArrayList GetObjects(int layer)
{
    return GetObjects();
}

public virtual void OnTriggerEnter (Collider other)
{
    if (!trackOtherTriggers && other.isTrigger)
        return ;
    foreach (Collider c in ignoreColliders)
    {
        if (c == other)
            return ;
    }
    GameObject obj = other.gameObject;
    if (!Helpers.MaskContainsLayer(layer, obj.layer))
        return ;

    // Only one entry is kept per GameObject, even when it has several colliders.
    if (!objects.Contains(obj))
        objects.Add(obj);
}

public virtual void OnTriggerExit (Collider other)
{
    if (!trackOtherTriggers && other.isTrigger)
        return ;
    foreach (Collider c in ignoreColliders)
    {
        if (c == other)
            return ;
    }
    GameObject obj = other.gameObject;
    if (!Helpers.MaskContainsLayer(layer, obj.layer))
        return ;

    objects.Remove(obj);
}
}
