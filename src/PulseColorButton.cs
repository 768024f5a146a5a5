using UnityEngine;

// While enabled, its button's colour pulses in and out (GameGUI's countdown shows the pedals so).
[System.Serializable]
public class PulseColorButton : MonoBehaviour
{
	public float speed = 2;

	public virtual void Update()
	{
		UIButton button = (UIButton)GetComponent(typeof(UIButton));
		Color c = button.Color;
		c.a = Mathf.PingPong(Time.time * speed, 1);
		button.Color = c;
	}

	public virtual void SetColorTransparent()
	{
		UIButton button = (UIButton)GetComponent(typeof(UIButton));
		if (!button) return;
		Color c = button.Color;
		c.a = 0;
		button.Color = c;
	}
}
