/*
 * Each frame, copies the normal, over or active color onto the UIButton on this GameObject to
 * match its control state.
 */
using UnityEngine;

[System.Serializable]
public class GUI_VertexColor : MonoBehaviour
{
	UIButton UI_Element;
	
	public Color NormalColor;
	public Color OverColor;
	public Color ActiveColor;

	public Color TextNormalColor;
	public Color TextOverColor;
	public Color TextActiveColor;
	
	public Renderer otherObject;
	
	public GUI_VertexColor()
	{
		NormalColor = Color.gray;
		OverColor = Color.white;
		ActiveColor = Color.green;
		
		TextNormalColor = Color.gray;
		TextOverColor = Color.white;
		TextActiveColor = Color.gray;
	}
	
	public void Awake()
	{
		// The button is fetched only once, so Update needs a UIButton on the same GameObject.
		UI_Element = (UIButton) GetComponent(typeof(UIButton));
	}
	
	public void Update()
	{
		// A state other than these three leaves the color as it was.
		if(UI_Element.controlState == UIButton.CONTROL_STATE.NORMAL) { UI_Element.Color = NormalColor; }
		if(UI_Element.controlState == UIButton.CONTROL_STATE.OVER) { UI_Element.Color = OverColor; }
		if(UI_Element.controlState == UIButton.CONTROL_STATE.ACTIVE) { UI_Element.Color = ActiveColor; }
	}
}
