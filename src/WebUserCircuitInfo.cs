using UnityEngine;

// Declared for the build; the online issue completes the user's circuit list.
[System.Serializable]
public class WebUserCircuitInfo : MonoBehaviour
{
	public string facebookID;
}
