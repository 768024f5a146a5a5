/*
 * Sets the sibling UIScrollList to DefaultPosition each time the object is enabled.
 */
using UnityEngine;


[System.Serializable]
public class ScrollPosition : MonoBehaviour
{
	private UIScrollList Scroll_Element;
	public float DefaultPosition;
	
	
	
	public virtual void Awake()
	{
	}
	
	public virtual void OnEnable()
	{
		Scroll_Element = (UIScrollList)GetComponent(typeof(UIScrollList));
		// A zero-delay Invoke runs SetPosition on a later update, not inside OnEnable.
		Invoke ("SetPosition", 0);
	}
	
	public virtual void SetPosition()
	{
		Scroll_Element.ScrollPosition = DefaultPosition;
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
		
	}
}
