/*
 * Multiplies rigidbody mass by scaleFactor once at Start. Example: mass 2 with factor 1.5 becomes
 * 3.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Library/Physics/Scale Mass")]
public class ScaleMass : MonoBehaviour
{
    public float scaleFactor = 1.0f;
    public bool doChildren = false;
    
    public virtual void Start ()
    {
        if (!doChildren)
        {
            rigidbody.mass *= scaleFactor;
        }
        else
        {
            // The results include this object's own rigidbody, so it is scaled too.
            var rigidbodies = GetComponentsInChildren(typeof(Rigidbody));
            foreach (Rigidbody curRigidbody in rigidbodies)
                curRigidbody.mass *= scaleFactor;
        }
    }
}
