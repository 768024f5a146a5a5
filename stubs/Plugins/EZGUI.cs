// Stand-in for the EZ GUI plug-in (sprites, text, buttons, lists, panels, simple animations): written from the game's calls, not EZ GUI's code.
using System.Collections.Generic;
using UnityEngine;

public interface IUIObject { GameObject gameObject { get; } Transform transform { get; } }
public interface IUIListObject : IUIObject { }
public interface IEZDragDrop { }
public interface IKeyFocusable { }
public struct POINTER_INFO { }
public struct EZDragDropParams { }
public class CSpriteFrame { }
public class TextureAnim { }

public class SpriteRoot : MonoBehaviour
{
	public enum ANCHOR_METHOD { UPPER_LEFT, UPPER_CENTER, UPPER_RIGHT, MIDDLE_LEFT, MIDDLE_CENTER, MIDDLE_RIGHT, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT, TEXTURE_OFFSET }
	public Color color = Color.white;
	public Color Color { get { return color; } set { SetColor(value); } }
	/// <summary>
	/// Only stores the colour and draws nothing, whereas EZ GUI recolours the sprite's mesh.
	/// </summary>
	public virtual void SetColor(Color c) { color = c; }
	// Sets the text of the first SpriteText on the object or under it (a control's label), shown or not.
	internal static void SetLabel(Component c, string s) { Component[] st = c.GetComponentsInChildren(typeof(SpriteText), true); if (st.Length > 0) ((SpriteText)st[0]).Text = s; }
}

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public string Text { get { return text; } set { text = value ?? ""; } }
	public Color Color { get { return color; } set { SetColor(value); } }
	/// <summary>
	/// Only stores the colour, whereas EZ GUI rebuilds the text mesh's colours.
	/// </summary>
	public void SetColor(Color c) { color = c; }
}

// A control that invokes a method on a script when the player uses it.
public class AutoSpriteControlBase : SpriteRoot
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	protected void InvokeMethod(float delay) { if (scriptWithMethodToInvoke && !string.IsNullOrEmpty(methodToInvoke)) scriptWithMethodToInvoke.Invoke(methodToInvoke, delay); }
}

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }
	public CONTROL_STATE controlState;
	public float delay;
	public string text = "";
	public string Text { get { return text; } set { text = value ?? ""; SetLabel(this, text); } }
	public bool controlIsEnabled { get { return controlState != CONTROL_STATE.DISABLED; } set { controlState = value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED; } }
	// A tap on the button: EZ GUI invokes the method on the script after the delay.
	public virtual void Press() { if (controlIsEnabled) InvokeMethod(delay); }
}
// A button that brings in a panel of its manager, then invokes its method as any button does.
public class UIBtnChangePanel : UIButton
{
	public UIPanelManager panelManager;
	public string panel = "";
	public override void Press() { if (controlIsEnabled && panelManager) panelManager.BringIn(panel); base.Press(); }
}
public class UIBtnWWW : UIButton { public string URL; public override void Press() { if (controlIsEnabled) Application.OpenURL(URL); base.Press(); } }
public class UIBtnLoadScene : UIButton { public string scene; public override void Press() { if (controlIsEnabled) Application.LoadLevel(scene); base.Press(); } }

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
	public string text = "";
	public string Text { get { return text; } set { text = value ?? ""; SpriteRoot.SetLabel(this, text); } }
}

public class UIScrollList : MonoBehaviour
{
	readonly List<UIListItemContainer> items = new List<UIListItemContainer>();
	public float ScrollPosition;
	public int Count { get { return items.Count; } }
	public IUIListObject GetItem(int i) { return items[i]; }
	// Copies the prefab under the list, labels it and appends it.
	public IUIListObject CreateItem(GameObject prefab, string text)
	{
		// The item is only parented and labelled, not laid out; EZ GUI's scroll list positions its
		// items along the list.
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = transform;
		UIListItemContainer item = (UIListItemContainer)go.GetComponent(typeof(UIListItemContainer));
		if (!item) item = (UIListItemContainer)go.AddComponent(typeof(UIListItemContainer));
		item.Text = text;
		items.Add(item);
		return item;
	}
	// Takes the item out of the list (destroying it if asked); ClearList takes them all.
	public void RemoveItem(IUIListObject item, bool destroy) { items.Remove((UIListItemContainer)item); if (destroy) Object.Destroy(item.gameObject); else item.transform.parent = null; }
	public void ClearList(bool destroy) { foreach (UIListItemContainer item in items.ToArray()) RemoveItem(item, destroy); }
}

public class UIPanel : MonoBehaviour { }
public class UIPanelManager : MonoBehaviour
{
	public UIPanel CurrentPanel;
	// Shows the named child panel and hides the other children.
	public void BringIn(string name)
	{
		// Panels switch at once by activation, with no transitions played, unlike EZ GUI's panel
		// manager, which animates panels in and out.
		Transform found = transform.Find(name);
		if (!found) { Debug.LogWarning("UIPanelManager.BringIn: no panel " + name); return; }
		for (int i = 0; i < transform.childCount; i++) { Transform c = transform.GetChild(i); if (c != found) c.gameObject.SetActiveRecursively(false); }
		found.gameObject.SetActiveRecursively(true);
		CurrentPanel = (UIPanel)found.GetComponent(typeof(UIPanel));
		if (!CurrentPanel) CurrentPanel = (UIPanel)found.gameObject.AddComponent(typeof(UIPanel));
	}
}

public class UISlider : AutoSpriteControlBase
{
	float val;
	public float Value { get { return val; } set { val = Mathf.Clamp01(value); } }
	// The player moves the thumb: the value changes, then the method is invoked.
	public void Slide(float value) { Value = value; InvokeMethod(0); }
}
public class UIProgressBar : MonoBehaviour
{
	float val; public string text = "";
	public float Value { get { return val; } set { val = Mathf.Clamp01(value); } }
	public string Text { get { return text; } set { text = value ?? ""; SpriteRoot.SetLabel(this, text); } }
}
/// <summary>
/// Keeps text only: it takes no keyboard input and shows no caret, unlike EZ GUI's text field.
/// </summary>
public class UITextField : MonoBehaviour, IKeyFocusable { public string text = ""; public string Text { get { return text; } set { text = value ?? ""; } } }
public class UIStateToggleBtn : AutoSpriteControlBase
{
	public string[] stateLabels = new string[0];
	public int StateNum;
	public void SetToggleState(int s) { StateNum = s; }
	// A tap: the next state (of two, or of the labels), then the method is invoked.
	public void ToggleState() { SetToggleState((StateNum + 1) % System.Math.Max(2, stateLabels.Length)); InvokeMethod(0); }
	public void SetStateLabel(int i, string label) { if (i >= stateLabels.Length) System.Array.Resize(ref stateLabels, i + 1); stateLabels[i] = label; }
}

// An animation is a component on its subject that steps itself each frame and removes itself when done.
public abstract class EZAnimation : MonoBehaviour
{
	public enum ANIM_MODE { To, By, FromTo }
	/// <summary>
	/// Only three easings here, where EZ GUI's enum names many more.
	/// </summary>
	public enum EASING_TYPE { Linear, ExponentialIn, ExponentialOut }
	public delegate float Interpolator(float t);
	public delegate void CompletionDelegate(EZAnimation anim);
	protected ANIM_MODE mode;
	Interpolator interp; float duration, wait, elapsed; bool started; CompletionDelegate onStart, onDone;
	static GameObject runner;
	public static Interpolator GetInterpolator(EASING_TYPE type)
	{
		switch (type)
		{
			case EASING_TYPE.ExponentialIn: return t => t <= 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
			case EASING_TYPE.ExponentialOut: return t => t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
			default: return t => t;
		}
	}
	/// <summary>
	/// Each animation becomes a component on its subject, or on one shared EZAnimator object when
	/// there is no subject; EZ GUI instead runs pooled animations from its EZAnimator.
	/// </summary>
	protected static T Add<T>(GameObject go, ANIM_MODE mode, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del) where T : EZAnimation
	{
		if (!go) { if (!runner) runner = new GameObject("EZAnimator"); go = runner; }
		T a = (T)go.AddComponent(typeof(T));
		a.mode = mode; a.interp = interp ?? GetInterpolator(EASING_TYPE.Linear); a.duration = dur; a.wait = delay; a.onStart = startDel; a.onDone = del;
		return a;
	}
	protected abstract void Begin();
	protected abstract void Step(float k);
	public void Update()
	{
		if (wait > 0) { wait -= Time.deltaTime; if (wait > 0) return; }
		if (!started) { started = true; Begin(); if (onStart != null) onStart(this); }
		elapsed += Time.deltaTime;
		Step(duration > 0 && elapsed < duration ? interp(elapsed / duration) : 1);
		if (elapsed >= duration) { Destroy(this); if (onDone != null) onDone(this); }
	}
}

public class AnimatePosition : EZAnimation
{
	Vector3 start, end, given, dest;
	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{ AnimatePosition a = Add<AnimatePosition>(sub, mode, interp, dur, delay, startDel, del); a.given = begin; a.dest = dest; return a; }
	protected override void Begin() { start = mode == ANIM_MODE.FromTo ? given : transform.localPosition; end = mode == ANIM_MODE.By ? start + dest : dest; }
	protected override void Step(float k) { transform.localPosition = Vector3.Lerp(start, end, k); }
}

public class FadeText : EZAnimation
{
	SpriteText text; Color start, end, given, dest;
	public static FadeText Do(SpriteText text, ANIM_MODE mode, Color begin, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{ FadeText a = Add<FadeText>(text.gameObject, mode, interp, dur, delay, startDel, del); a.text = text; a.given = begin; a.dest = dest; return a; }
	protected override void Begin() { start = mode == ANIM_MODE.FromTo ? given : text.Color; end = mode == ANIM_MODE.By ? start + dest : dest; }
	protected override void Step(float k) { if (text) text.SetColor(Color.Lerp(start, end, k)); }
}

public class FadeMaterial : EZAnimation
{
	Material mat; Color start, end, given, dest;
	public static FadeMaterial Do(Material mat, ANIM_MODE mode, Color begin, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{ FadeMaterial a = Add<FadeMaterial>(null, mode, interp, dur, delay, startDel, del); a.mat = mat; a.given = begin; a.dest = dest; return a; }
	protected override void Begin() { start = mode == ANIM_MODE.FromTo ? given : mat.color; end = mode == ANIM_MODE.By ? start + dest : dest; }
	protected override void Step(float k) { if (mat) mat.color = Color.Lerp(start, end, k); }
}
