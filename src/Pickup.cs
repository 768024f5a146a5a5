/*
 * Collectible whose availability flag lets it be collected once: OnPickup clears the flag and
 * hides the visual, and only MakeVisible restores both.
 */
using UnityEngine;

[System.Serializable]
public class Pickup : MonoBehaviour
{
	public PickupType type;
	
	public GameObject visual;
	
	public bool isAvailable;
	
	public virtual void OnPickup()
	{
		//if you're taken, you can't be taken again
		if (!isAvailable)	return;
		isAvailable = false;
		MakeInvisible();
	}
	
	public virtual void MakeVisible()
	{
		visual.active = true;
		isAvailable = true;
	}
	
	public virtual void MakeInvisible()
	{
		visual.active = false;
	}
}
