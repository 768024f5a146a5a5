/*
 * Tracks the GameObjects inside this trigger, sorted by their layer. Key -1 holds every tracked
 * object, whatever its layer. Enter adds each object once to its layer list and to the -1 list,
 * and Exit removes it from both. Matching filters in Enter and Exit skip other triggers (unless
 * trackOtherTriggers is set) and any collider in ignoreColliders.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Library/Physics/Trigger Track By Layer")]
public class TriggerTrackByLayer : MonoBehaviour
{
public bool trackOtherTriggers = false;
public Collider[] ignoreColliders;

private Hashtable objects = new Hashtable();
    
public virtual void Awake ()
{
    // Awake creates the list under key -1, so the enter and exit handlers can use it straight
    // away.
    objects[-1] = new ArrayList();
}

public virtual ArrayList GetObjects(int layer)
{
    // Returns the stored list itself, so changes the caller makes also change what is tracked. A
    // layer with no entries gets a new empty list that is not stored.
    ArrayList list = objects[layer] as ArrayList;
    if (list != null)
    {
        Helpers.ClearArrayListNulls(list);
        return list;
    }
    else
    {
        return new ArrayList();
    }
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
    int layer = obj.layer;
    if (objects[layer] == null)  
        objects[layer] = new ArrayList();

    ArrayList list;
    list = objects[layer] as ArrayList;
    // Entries are per GameObject. When an object has several colliders, the first exit removes it
    // even if another of its colliders is still inside.
    if (!list.Contains(obj))
        list.Add(obj);
    list = objects[-1] as ArrayList;
    if (!list.Contains(obj))
        list.Add(obj);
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
    int layer = obj.layer;
    
    ArrayList list;
    list = objects[-1] as ArrayList;
    list.Remove(obj);
    // Removal uses the object's layer at exit time.
    if (objects[layer] != null)    
    {
        list = objects[layer] as ArrayList;
        list.Remove(obj);
    }
}
}
