using UnityEngine;
using System.Collections;

// Declared for the build; the race issue completes the driving and ApplyBoost.
[System.Serializable]
public class Car : MonoBehaviour
{
	public RaceTracker racer;

	public Vector3 relativeVelocity { get { return rigidbody ? transform.InverseTransformDirection(rigidbody.velocity) : Vector3.zero; } }

	public virtual IEnumerator ApplyBoost(BoostMarker marker) { yield break; }
}
