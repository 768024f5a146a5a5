/*
 * On click, sends the named message to the parent object, passing itself as the argument.
 */
using UnityEngine;

[System.Serializable]
public class ButtonMessage : MonoBehaviour {
	
	public string message;

	public virtual void OnMouseDown () {
		transform.parent.SendMessage(message, this);
	}
}
