using UnityEngine;

// Declared for the build; the online issue completes the downloads.
[System.Serializable]
public class WebCalls : MonoBehaviour
{
	public static bool ScoreDownloadComplete;
	public static WWW TrackDownload;
}
