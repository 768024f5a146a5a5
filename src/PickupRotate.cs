/*
 * Spins an object about its X axis at 90 degrees per second from a random start angle; Awake
 * disables it so Update runs only after a visibility callback.
 */
using UnityEngine;

[System.Serializable]
public class PickupRotate : MonoBehaviour
{
	private Transform transformC;
	
	public virtual void Awake()
	{
		transformC = transform;
		enabled = false;
		transformC.Rotate (Vector3.right * Random.Range(0f,360f));
	}
	
	public virtual void Update()
	{	transformC.Rotate (Vector3.right * (90 * Time.deltaTime));	}
	
	public virtual void OnBecameVisible()
	{	enabled = true;	}
	
	public virtual void OnBecameInvisible()
	{	enabled = false;	}
}
