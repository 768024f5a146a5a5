/*
 * Shows two texts for 2.4 seconds, then starts fading both from white to clear, and destroys the
 * whole object one second later.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class TextMessage : MonoBehaviour
{

	public SpriteText Text1;
	public SpriteText Text2;

	
	// Use this for initialization
	public virtual IEnumerator Start ()
	{
		Vector3 startPos = transform.localPosition;
		Vector3 endPos = new Vector3(startPos.x, startPos.y + 5, startPos.z);
		yield return new WaitForSeconds(2.4f);
		FadeText.Do(Text1, EZAnimation.ANIM_MODE.FromTo, Color.white, Color.clear, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.5f,0.5f, null, null);
		FadeText.Do(Text2, EZAnimation.ANIM_MODE.FromTo, Color.white, Color.clear, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.5f,0.5f, null, null);
		// This wait gives the fades time to run before Destroy removes the object along with its
		// texts.
		yield return new WaitForSeconds(1.0f);
		Destroy(gameObject);
	}
}
