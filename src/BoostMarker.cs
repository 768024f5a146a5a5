/*
 * Trigger volume that starts the entering car's ApplyBoost coroutine with itself; a PlayerPrefs
 * flag set to 1 hides its renderer.
 */
using UnityEngine;

[System.Serializable]
public class BoostMarker : MonoBehaviour
{
	public float power = 100;
	public Renderer visual;
	public void Start()
	{
		// Find / hide
		if(PlayerPrefs.GetInt("InHideBoostVisuals", 0) == 1) visual.enabled = false;
	}
	
	public void OnTriggerEnter(Collider col)
	{
		Car car = (Car)col.attachedRigidbody.GetComponent(typeof(Car));
		if(!car) return;
		
		// Add force
		car.StartCoroutine("ApplyBoost", this);
	}
}
