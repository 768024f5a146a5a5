/*
 * Deactivates this object soon after it is enabled unless the main menu has more than one car.
 */
using UnityEngine;

[System.Serializable]
public class CarSelectButton : MonoBehaviour {
	public virtual void OnEnable () {
		Invoke("CarCheck", 0);
	}
	
	virtual public void CarCheck () {
		if(!MainMenu.HasMoreThanOneCar)
			gameObject.active = false;
	}
}
