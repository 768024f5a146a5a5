using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// What a level builder makes its objects with: named objects, EZ GUI texts, buttons and panels, and blank placeholders for art.
public static class Build
{
	// The folder of the host's data files (beside the code that reads them).
	public static string data = Path.Combine(AppContext.BaseDirectory, "Data");

	public static string[] Lines(string file) { return File.ReadAllLines(Path.Combine(data, file)); }

	public static GameObject Obj(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		go.transform.parent = parent;
		return go;
	}

	public static T Add<T>(string name, Transform parent) where T : Component { return (T)Obj(name, parent, typeof(T)).GetComponent(typeof(T)); }

	// A text; with a key it is localized by LocalizeSpriteText, as the level's labels are.
	public static SpriteText Text(string name, Transform parent, string text, string key = null)
	{
		SpriteText t = (SpriteText)Obj(name, parent, typeof(MeshRenderer), typeof(SpriteText)).GetComponent(typeof(SpriteText));
		t.Text = text;
		if (key != null) ((LocalizeSpriteText)t.gameObject.AddComponent(typeof(LocalizeSpriteText))).TextField = key;
		return t;
	}

	// A button that invokes the method on the script; with a panel, it brings that panel in first.
	public static UIButton Button(string name, Transform parent, string key, MonoBehaviour script, string method, UIPanelManager manager = null, string panel = null)
	{
		GameObject go = Obj(name, parent, typeof(MeshRenderer));
		UIButton b;
		if (manager) { UIBtnChangePanel c = go.AddComponent<UIBtnChangePanel>(); c.panelManager = manager; c.panel = panel; b = c; }
		else b = go.AddComponent<UIButton>();
		go.AddComponent<GUI_VertexColor>();	// the menu's buttons take their state's colour
		b.scriptWithMethodToInvoke = script;
		b.methodToInvoke = method ?? "";
		if (key != null) Text("Label", go.transform, key, key);
		b.text = key ?? "";
		return b;
	}

	// A competition text: LoadText shows the MainMenu field it names.
	public static SpriteText CompetitionText(string name, Transform parent, string field)
	{
		SpriteText t = Text(name, parent, "");
		t.gameObject.AddComponent<CompetitionInfo>().Field = field;
		return t;
	}

	public static T Control<T>(string name, Transform parent, MonoBehaviour script, string method) where T : AutoSpriteControlBase
	{
		T c = Add<T>(name, parent);
		c.scriptWithMethodToInvoke = script;
		c.methodToInvoke = method;
		return c;
	}

	// A panel of the manager; it comes in when the manager brings it in, or is the one shown at the start.
	public static Transform Panel(string name, UIPanelManager manager, bool shown = false)
	{
		GameObject go = Obj(name, manager.transform, typeof(UIPanel));
		go.SetActive(shown);
		if (shown) manager.CurrentPanel = (UIPanel)go.GetComponent(typeof(UIPanel));
		return go.transform;
	}

	// Messager on a panel: when the panel comes in, the method is sent to the object.
	public static void OnIn(Transform panel, GameObject target, string method)
	{
		Messager m = panel.gameObject.AddComponent<Messager>();
		m.GameObjectWithScript = target;
		m.MethodToInvoke = method;
	}

	// Global (level flows, real-time waits, GUI scale) with the Evvivan portal's client and achievements, kept across levels: made
	// again each time a level that holds it loads, when Global.Awake destroys the new one.
	public static Global Global()
	{
		GameObject global = new GameObject("Global");
		Global flows = global.AddComponent<Global>();
		flows.levelTitle = "UI_MainMenu";
		flows.levelLogin = "Login";
		flows.levelGame = "Germany";
		global.AddComponent<Evvivan>();
		global.AddComponent<EvvivanAchievements>();
		return flows;
	}

	public static Texture2D Texture(string name) { return new Texture2D(1, 1) { name = name }; }

	public static Material Material(string name) { return new Material(Shader.Find("Diffuse")) { name = name }; }

	// Fills a script's unset object fields (those named, or all) with fresh placeholders under the parent, named after the field;
	// a component's has a renderer, as a text's or a button's has.
	public static void Fill(MonoBehaviour script, Transform parent, params string[] only)
	{
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (f.GetValue(script) is UnityEngine.Object o && o || only.Length > 0 && Array.IndexOf(only, f.Name) < 0) continue;
			Type t = f.FieldType;
			object v = null;
			if (t == typeof(GameObject)) v = Obj(f.Name, parent);
			else if (t == typeof(Transform)) v = Obj(f.Name, parent).transform;
			else if (t == typeof(Renderer)) v = Obj(f.Name, parent, typeof(MeshRenderer)).renderer;
			else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) v = Obj(f.Name, parent, typeof(MeshRenderer), t).GetComponent(t);
			else if (t == typeof(Material)) v = Material(f.Name);
			else if (t == typeof(Texture2D) || t == typeof(Texture)) v = Texture(f.Name);
			else if (t == typeof(AudioClip)) v = new AudioClip { name = f.Name, length = 1 };
			if (v != null) f.SetValue(script, v);
		}
	}
}
