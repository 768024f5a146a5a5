using UnityEngine;

// Declared for the build; the portal issue completes the popup window.
[System.Serializable]
public class EvvivanPopup : MonoBehaviour
{
}
