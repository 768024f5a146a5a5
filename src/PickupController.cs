/*
 * Trigger handler that collects any available pickup it touches and adds 0.2 to an accumulating
 * boost per collection.
 */
using UnityEngine;

[System.Serializable]
public class PickupController : MonoBehaviour
{
	public float boost;
	
	public virtual void OnTriggerEnter(Collider col)
	{
		var p = (col.GetComponent(typeof(Pickup)) as Pickup);
		//an error prevention step
		if (!p)		return;
		//successful pickups
		if (!p.isAvailable)	return;
		p.OnPickup();
		boost += 0.2f;
	}
}
