using UnityEngine;

// The portal's popup (Evvivan.ShowPopup): a window with a title, a text and one button that closes it.
[System.Serializable]
public class EvvivanPopup : MonoBehaviour
{
	public string title = string.Empty, text = string.Empty, button = string.Empty;

	public virtual void OnGUI()
	{
		GUI.matrix = Global.use.guiMatrix;
		GUI.skin = Evvivan.use.evvivanSkin;
		GUILayout.BeginArea(new Rect(300, 200, 400, 300), title, "popup_window");
		GUILayout.Label(text);
		if (GUILayout.Button(button)) Destroy(gameObject);
		GUILayout.EndArea();
	}
}
