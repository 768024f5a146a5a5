/*
 * Copies a 32-entry array of per-layer cull distances onto this object's camera when it starts.
 */
using UnityEngine;


[System.Serializable]
public class CullDistances : MonoBehaviour {

	public float[] distances;

	public CullDistances() {
		// One entry per Unity layer; a zero entry keeps that layer at the camera's far clip plane.
		this.distances = new float[32];
	}

	public virtual void Start() {
		this.GetComponent<Camera>().layerCullDistances = this.distances;
	}

	public virtual void Main() {
	}
}
