/*
 * Fills the sibling SpriteText with Language.Get(TextField) followed by Extra. It does this on
 * every enable and whenever a ResetLanguage message arrives.
 */
using System;
using UnityEngine;

[Serializable]
public class LocalizeSpriteText : MonoBehaviour
{
	public string TextField;

	public string Extra;

	public void Start()
	{
	}

	public void ResetLanguage()
	{
		SpriteText spriteText = (SpriteText)gameObject.GetComponent(typeof(SpriteText));
		spriteText.Text = Language.Get(TextField) + Extra;
	}

	public void OnEnable()
	{
		SpriteText spriteText = (SpriteText)gameObject.GetComponent(typeof(SpriteText));
		spriteText.Text = Language.Get(TextField) + Extra;
	}

	public void Main()
	{
	}
}
