using System;
using Boo.Lang.Runtime;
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
		SpriteText obj = (SpriteText)gameObject.GetComponent(typeof(SpriteText));
		obj.Text = RuntimeServices.op_Addition(Language.Get(TextField), Extra);
	}

	public void OnEnable()
	{
		SpriteText obj = (SpriteText)gameObject.GetComponent(typeof(SpriteText));
		obj.Text = RuntimeServices.op_Addition(Language.Get(TextField), Extra);
	}

	public void Main()
	{
	}
}
