/*
 * Reads player input from the keyboard. A single engine axis drives both acceleration and braking,
 * steering reads its own axis, the emergency brake is the V key, and tilt is always zero.
 */
using UnityEngine;

[System.Serializable]
public class InputKeyboard : PlayerInput {  
    override public float GetAcceleration()
    {  
        return Helpers.RemapRange(Input.GetAxis("engine_keyboard"), 0, 1, 0, 1);
    }  
  
    override public float GetBraking() 
    {  
        // The source range runs from 0 to -1, so pushing the axis negative produces positive
        // braking and pushing it positive produces none.
        return Helpers.RemapRange(Input.GetAxis("engine_keyboard"), 0, -1, 0, 1);
    }  
      
    override public float GetSteering() 
    {  
        return Input.GetAxis("steering_keyboard");
    }

    override public bool Ebrake()
    {
        return Input.GetKey("v");
    }
      
    override public bool ActionDown() 
    {  
        return Input.GetButtonDown("action_keyboard");
    }

    override public bool PowerupDown() 
    {  
        return Input.GetButtonDown("powerup_keyboard");
    } 

	override public float GetTilt() 
    {  
        return 0;
    } 
}
