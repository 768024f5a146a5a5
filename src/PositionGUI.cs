/*
 * Moves the object at Awake to a local position chosen by platform and screen width, taken from
 * the inspector fields. A field left at Vector3.zero counts as unset, and the object then keeps
 * its existing position. DebugType lets the editor take either branch.
 */
using UnityEngine;


[System.Serializable]
public class PositionGUI : MonoBehaviour
{
    public Vector3 Position_iPhone = Vector3.zero;
    public Vector3 Position_iPad = Vector3.zero;
    public Vector3 Position_Android = Vector3.zero;
	public Vector3 Position_AndroidWide = Vector3.zero;
	public DeviceType DebugType = DeviceType.None;
	private System.Type currentPos = typeof(Vector3);

    
    
    
    
    //script functions
    public virtual void Awake()
    {
		
        // A width above 1000 selects the tablet value.
        if(Application.platform == RuntimePlatform.IPhonePlayer || DebugType == DeviceType.IPhone || DebugType == DeviceType.iPad)
        {
            // See if we're iPhone or iPad based on screen width
            if(Screen.width > 1000)
			{
                if(Position_iPad != Vector3.zero)
					transform.localPosition = Position_iPad;
			}
        	else if(Position_iPhone != Vector3.zero)
        		transform.localPosition = Position_iPhone;

        }
        
        //otherwise, we're on Android! Sweet!
        if(  Application.platform == RuntimePlatform.Android || DebugType == DeviceType.Android || DebugType == DeviceType.AndroidWide)
        {
            // This check does not depend on the iOS one, so when both match, this block runs
            // second and its value wins.
            if(Screen.width > 1000)
            {
                if(Position_AndroidWide != Vector3.zero)
                	transform.localPosition = Position_AndroidWide;
            }
			else if(Position_Android != Vector3.zero)
				transform.localPosition = Position_Android;

        }
    }
}
