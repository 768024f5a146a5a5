/*
 * Puts the object's rigidbody to sleep as soon as it wakes, if it has one.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Library/Physics/Sleep On Awake")]
public class SleepOnAwake : MonoBehaviour
{
public virtual void Awake ()
{
    if (rigidbody)
        rigidbody.Sleep ();
}
}
