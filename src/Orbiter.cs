/*
 * Orbits this object around target by speed degrees per second about axis. The update field
 * chooses whether Update, LateUpdate or FixedUpdate runs the orbit, and the other two do nothing.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Library/3D/Orbiter")]
public class Orbiter : MonoBehaviour
{
    public new Transform target;
    public EnumOrbiterUpdate update;
    public float speed;
    public Vector3 axis;
    public bool preserveOrientation;
    private Transform transformC;

    public Orbiter()
    {
        speed = 10;
        axis = Vector3.up;
    }

    public virtual void Start()
    {
        transformC = transform;
    }

    public virtual void Update()
    {
        if (update == EnumOrbiterUpdate.Update)
        {
            this.DoOrbit();
        }
    }

    public virtual void LateUpdate()
    {
        if (update == EnumOrbiterUpdate.LateUpdate)
        {
            this.DoOrbit();
        }
    }

    public virtual void FixedUpdate()
    {
        if (update == EnumOrbiterUpdate.FixedUpdate)
        {
            this.DoOrbit();
        }
    }

    private void DoOrbit()
    {
        // With no target, nothing moves.
        if (!target) return;
        // RotateAround also turns the object, so the rotation is saved first. When
        // preserveOrientation is set it is put back, and only the position orbits.
        Quaternion preservedRotation = transformC.rotation;
        transformC.RotateAround(target.position, axis, speed * Time.deltaTime);
        if (preserveOrientation)
        {
            transformC.rotation = preservedRotation;
        }
    }
}
