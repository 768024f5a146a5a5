/*
 * On Start, reparents the object under parent. If parent is set and zeroPositionRotation is on, it
 * also puts the object at the parent's origin with no local rotation.
 */
using UnityEngine;

[System.Serializable]
public class SetParent : MonoBehaviour
{
    public bool zeroPositionRotation;
    public Transform parent;

    public SetParent()
    {
        zeroPositionRotation = true;
    }

    public virtual void Start()
    {
        // A null parent moves the object to the scene root.
        transform.parent = parent;
        if (parent && zeroPositionRotation)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }
    }
}
