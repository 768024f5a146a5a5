/*
 * Turns the object to face target each LateUpdate, either at once or eased by damping.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Camera-Control/Smooth Look At")]
public class SmoothLookAt : MonoBehaviour
{
    public new Transform target;
    public float damping;
    public bool smooth;

    public SmoothLookAt()
    {
        damping = 6f;
        smooth = true;
    }

    public virtual void LateUpdate()
    {
        if (target)
        {
            if (smooth)
            {
                Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
                // Each frame covers the fraction deltaTime times damping of the remaining turn; at
                // 60 fps and damping 6, that is about a tenth.
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
            }
            else
            {
                transform.LookAt(target);
            }
        }
    }

    public virtual void Start()
    {
        // Freezing rigidbody rotation keeps physics from turning the object against this script.
        if (rigidbody) rigidbody.freezeRotation = true;
    }
}
