using System.Collections;
using UnityEngine;

// The running competition on the screen: a badge shows the competition's badge image, a text the MainMenu field it names.
[System.Serializable]
public class CompetitionInfo : MonoBehaviour
{
	// LoadText: the name of the MainMenu static field the text shows (e.g. Competition_GarageScreenHeadline_IOS).
	public string Field;

	public virtual IEnumerator UpdateCompBadge()
	{
		WWW www = new WWW("http://" + MainMenu.Competition_BadgeImage);
		yield return www;
		if (string.IsNullOrEmpty(www.error)) renderer.material.mainTexture = www.texture;
		else print("WWW ERROR: " + www.error);
	}

	// A text shows its field each time it is shown (the race's, which nothing else loads).
	public virtual void OnEnable()
	{
		if (!string.IsNullOrEmpty(Field)) LoadText();
	}

	public virtual void LoadText()
	{
		((SpriteText)GetComponent(typeof(SpriteText))).Text = string.Empty + typeof(MainMenu).GetField(Field).GetValue(null);
	}
}
