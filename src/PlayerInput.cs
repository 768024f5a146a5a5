/*
 * Base input source whose defaults report no input. Subclasses override the methods per device,
 * and GetEngine combines their acceleration and braking into one signed value.
 */
using UnityEngine;

[System.Serializable]
public class PlayerInput : MonoBehaviour {  
	virtual public float GetAcceleration()
	{
		return 0;
	}

	virtual public float GetBraking()
	{
		return 0;
	}

	virtual public float GetSteering()
	{
		return 0;
	}

	virtual public float GetEngine()
	{
		// For example, acceleration 1 and braking 1 cancel out to 0.
		return GetAcceleration() - GetBraking();
	}

	virtual public bool Ebrake()
	{
		return false;
	}

	virtual public bool ActionDown()
	{
		return false;
	}

	virtual public bool PowerupDown()
	{
		return false;
	}

	virtual public void SetRumble(float low, float high)
	{
		
	}

	virtual public float GetTilt()
	{
		return 0;
	}
}
