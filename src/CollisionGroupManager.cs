/*
 * Sorts colliders into named groups set up in the inspector and turns physics collisions between
 * group members off or on with Physics.IgnoreCollision. Awake builds three tables keyed by group
 * name: the colliders in each group, and, for each group, the groups that name it in their
 * includes or excludes. Register adds a collider to group 0 and to its own group. It then stops
 * collisions with colliders in the excluded groups and restores them with colliders in the
 * included groups. UnRegister reverses this against the "Everything" group. Awake has to run
 * before any Register or UnRegister call, because those calls read the tables it builds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Physics/Physics Collide Manager")]
public class CollisionGroupManager : MonoBehaviour
{
/// <summary>
/// Group order matters: index 0 is the default group that every registered collider also joins, and
/// GetIndexFromType falls back to it.
/// </summary>
public DataCollisionGroup[] groups = null;
/// <summary>
/// Maps a group name to the ArrayList of colliders registered in that group.
/// </summary>
public Hashtable hashColliders = new Hashtable();
/// <summary>
/// Maps a group name X to the names of the groups that list X in their includes; Register later
/// also adds X's own includes to this list.
/// </summary>
public Hashtable hashIncludedBy = new Hashtable();
/// <summary>
/// Like hashIncludedBy but for excludes, so each group's list covers exclusions in both directions
/// once Register has run.
/// </summary>
public Hashtable hashExcludedBy = new Hashtable();
[System.NonSerialized]
public static CollisionGroupManager instance = null;

public virtual void Awake ()
{
    // A second manager logs an error and returns before building its tables, so its own hashtables
    // stay empty.
    if (instance != null)
    {
        Debug.LogError ("Error:  Already an instance of a manager.  There may only be one.", this);
        return;
    }
    instance = this;
    // A duplicate group name makes its later entry replace the earlier lists.
    for (var i = 0; i < groups.Length; i++)
    {
        hashColliders[groups[i].name] = new ArrayList ();
        hashIncludedBy[groups[i].name] = new ArrayList ();
        hashExcludedBy[groups[i].name] = new ArrayList ();
    }
    // Cache backward references with includes/excludes
    foreach (DataCollisionGroup group in groups)
    {
        // Example: with groups Everything, Player and Enemy, where Enemy excludes Player,
        // hashExcludedBy["Player"] becomes [Enemy]. Registering a Player collider later will then
        // ignore collisions with Enemy colliders.
        foreach (string include in group.includes)
        {
            var includedBy = hashIncludedBy[include] as ArrayList;
            if (includedBy != null)
                includedBy.Add(group.name);
            else
                Debug.LogError ("Unknown physics group: " + include, this);
        }
        foreach (string exclude in group.excludes)
        {
            var excludedBy = hashExcludedBy[exclude] as ArrayList;
            if (excludedBy != null)
                excludedBy.Add(group.name);
            else
                Debug.LogError ("Unknown physics group: " + exclude, this);
        }

    }
}

public virtual void Register (CollisionGroup collisionGroup)
{
    Register(collisionGroup.typeIndex, collisionGroup.gameObject, collisionGroup.useChildren);
}
public virtual void Register (int index, GameObject gameObject, bool useChildren)
{
    if (useChildren)
    {
        var colliders = gameObject.GetComponentsInChildren(typeof(Collider));
        foreach (Collider collider in colliders)
            Register(index, collider);
    }
    else
    {
        // Only the single collider on gameObject itself is used here; child colliders are skipped.
        Register(index, gameObject.collider);
    }
}
private void Register (int index, Collider collider)
{
    // By default, everything is registered for collisions
    if (index != 0)
        Register(0, collider);
    var typeName = GetTypeFromIndex (index);
    var group = groups[index];
    
    // register collider to group
    var allInGroup = (hashColliders[typeName] as ArrayList);
    // register collider ignore to other groups
    if (!allInGroup.Contains (collider))
        allInGroup.Add (collider);
    
    // Merges the group's own excludes into its excludedBy list, so the list covers both groups it
    // excludes and groups that exclude it.
    var excludedBy = (hashExcludedBy[typeName] as ArrayList);

    foreach (string exclude in group.excludes)
    {
        if (!excludedBy.Contains (exclude))
            excludedBy.Add (exclude);
    }
    
    foreach (string name in excludedBy)
    {
        var allInOtherGroup = (hashColliders[name] as ArrayList);
        
        foreach (Collider collider2 in allInOtherGroup)
        {
            // Destroyed colliders and inactive objects are skipped, so their pairs keep their
            // current ignore state.
            if (collider2 && collider != collider2 && collider2.gameObject.active && collider.gameObject.active)
            {
                Physics.IgnoreCollision(collider, collider2, true);
            }
        }
    }
    // Includes are applied after excludes, so a group found in both lists ends up colliding.
    var includedBy = (hashIncludedBy[typeName] as ArrayList);
    
    foreach (string include in group.includes)
    {
        if (!includedBy.Contains (include))
            includedBy.Add (include);
    }
    
    foreach (string name in includedBy)
    {
        var allInOtherGroup = (hashColliders[name] as ArrayList);
        
        foreach (Collider collider2 in allInOtherGroup)
        {
            if (collider2 && collider != collider2 && collider2.gameObject.active && collider.gameObject.active)
            {
                Physics.IgnoreCollision(collider, collider2, false);
            }
        }
    }
}
public virtual void UnRegister (CollisionGroup collisionGroup)
{
    UnRegister(collisionGroup.typeIndex, collisionGroup.gameObject, collisionGroup.useChildren);
}
public virtual void UnRegister (int index, GameObject gameObject, bool useChildren)
{
    if (useChildren)
    {
        var colliders = gameObject.GetComponentsInChildren (typeof(Collider));
        foreach (Collider collider in colliders)
            UnRegister(index, collider);
    }
    else
    {
        UnRegister(index, gameObject.collider);
    }
}
private void UnRegister (int index, Collider collider)
{
    var typeName = GetTypeFromIndex (index);
    
    // put collider back with everything else
    var allInGroup = (hashColliders[typeName] as ArrayList);
    allInGroup.Remove (collider);
    
    // Needs a group named "Everything". The collider gets collisions back with every collider in
    // that group and is then removed from it.
    var allInsideMask = hashColliders["Everything"] as ArrayList;
    foreach (Collider collider2 in allInsideMask)
    {
        if (collider2 && collider2 != collider && collider2.gameObject.active && collider.gameObject.active)
            Physics.IgnoreCollision(collider, collider2, false);
    }
    allInsideMask.Remove (collider);
}
public virtual string[] GetTypeNames ()
{
    var names = new string[groups.Length];
    for (var i = 0; i < groups.Length; i++)
        names[i] = groups[i].name;
    return names;
}
public virtual DataCollisionGroup GetCollisionGroup( int id )
{
    return groups[id];
}
public virtual DataCollisionGroup GetCollisionGroup( string name )
{
    return groups[GetIndexFromType(name)];
}

public virtual int GetIndexFromType (string typeName)
{
    // Unknown names fall through to 0, the same as the first group.
    var index = 0;
    foreach (var group in groups)
    {
        if (group.name == typeName)
            return index;
        index++;
    }
    return 0;
}

public virtual string GetTypeFromIndex (int index)
{
    // An index outside groups throws IndexOutOfRangeException.
    return groups[index].name;
}
}

[System.Serializable]
public class DataCollisionGroup
{
public string name;
public string[] excludes;
public string[] includes;
}
