/*
 * At Start, finds the RunTimeScripts object and sends it UpdateUpgradeSliders, which needs a
 * receiver there.
 */
using UnityEngine;


[System.Serializable]
public class SliderHelper : MonoBehaviour
{
	private GameObject MainMenu;

	
	public virtual void Start ()
	{
		this.MainMenu = GameObject.Find("RunTimeScripts");
		GetSlidersReady();
	}
	
	public virtual void GetSlidersReady()
	{
		this.MainMenu.SendMessage("UpdateUpgradeSliders");
	}
	
}
