using UnityEngine;

// Declared for the build; the race issue completes the pulsing.
[System.Serializable]
public class PulseColorButton : MonoBehaviour
{
	public virtual void SetColorTransparent()
	{
		UIButton button = (UIButton)GetComponent(typeof(UIButton));
		if (!button) return;
		Color c = button.Color;
		c.a = 0;
		button.Color = c;
	}
}
