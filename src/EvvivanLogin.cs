using UnityEngine;

// Declared for the build; the portal issue completes the login screen and Nag.
[System.Serializable]
public class EvvivanLogin : MonoBehaviour
{
	public static bool forceLogout;

	public static void Nag() { }
}
