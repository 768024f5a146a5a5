using UnityEngine;

// The track editor, TrackEditor (AR) and TrackEditor_No_AR (the older devices: no AR tracking, no AR button): TrackEditorManager with
// its node prefab and materials (blank placeholders under the Resources names it loads), walker, guide can and blackouts; the Main
// Camera looking down at the ground (80 pixels a unit, the ground's origin at the screen's centre) with ControlPointModifier, the AR
// camera (off; aside, so that it sees the image target only where the device reports it) and the image target; the GUI Camera with
// TrackBuilderGUI and the panels.
public static class EditorLevel
{
	public static void Make(bool ar)
	{
		Transform prefabs = Build.Obj("Prefabs", null).transform;
		prefabs.gameObject.SetActive(false);
		GameObject node = Build.Obj("PathPointSphere", prefabs, typeof(MeshRenderer));
		node.AddComponent<SphereCollider>().radius = 0.25f;
		Resources.Register("TrackEditor/Prefabs/PathPointSphere", node);
		Resources.Register("TrackEditor/Materials/PathPoint_Start", Build.Material("PathPoint_Start"));
		Resources.Register("TrackEditor/Materials/PathPoint_Selected", Build.Material("PathPoint_Selected"));

		Camera main = Look("Main Camera", 0, typeof(ControlPointModifier));
		main.tag = "MainCamera";
		main.orthographic = true;
		main.orthographicSize = 4.8f;
		Camera arCamera = ar ? Look("ARCamera", 30, typeof(QCARBehaviour), typeof(TrackerEventHandler)) : Look("ARCamera", 30);
		arCamera.enabled = false;
		if (ar) Build.Add<TrackableBehaviour>("ImageTarget", null); else Build.Obj("ImageTarget", null);

		TrackEditorManager editor = Build.Add<TrackEditorManager>("TrackEditorManager", null);
		editor.ARCameraObject = arCamera.transform;
		editor.myTrailWalker = Build.Obj("TrailWalker", null, typeof(MeshRenderer));
		editor.myGuideCan = Build.Obj("GuideCan", null, typeof(MeshRenderer));
		Build.Fill(editor, null, "BlackOut", "MainBlackOut");

		GameObject gui = new GameObject("GUI Camera", typeof(Camera));
		gui.camera.orthographic = true;
		UIPanelManager pm = editor.mainMenu = Build.Add<UIPanelManager>("PanelManager", gui.transform);
		TrackBuilderGUI builder = gui.AddComponent<TrackBuilderGUI>();
		builder.mainMenu = pm;
		Transform panel = Build.Panel("Panel_Main", pm);
		Build.Button("Button_Draw", panel, null, editor, "SetUpDrawPath");
		if (ar) Build.Button("Button_AR", panel, null, editor, "SetUpARPath", pm, "Panel_AR");
		Build.Button("Button_Insert", panel, null, editor, "TogglePathInsert");
		Build.Button("Button_Delete", panel, null, editor, "TogglePathDelete");
		Build.Add<UITextField>("Field_Name", panel);
		Build.Control<UIStateToggleBtn>("LocationRadioButton", panel, null, null);
		Build.Button("Button_Save", panel, null, editor, "SaveTrackForPlay");
		Build.Button("Button_Export", panel, null, editor, "ExportTrack");
		editor.UploadBar = Build.Add<UIProgressBar>("UploadBar", panel);
		editor.GarageButton = Build.Add<UIBtnLoadScene>("Button_Garage", panel);
		editor.GarageButton.scene = "UI_Loading";	// which loads MainMenu.TrackSelected, the garage that TrackBuilderGUI sets
		editor.GarageButton.scriptWithMethodToInvoke = builder;
		editor.GarageButton.methodToInvoke = "BackToMainMenu";
		Build.Text("Label", editor.GarageButton.transform, "GARAGE", "GARAGE");
		Build.Button("Button_Cancel", Build.Panel("Panel_AR", pm), null, editor, "CancelAR", pm, "Panel_Main");
		Build.Button("Button_OK", Build.Panel("Panel_ARFail", pm), "OK", null, null, pm, "Panel_Main");
	}

	// A camera 7.3 units over the ground at x, looking down.
	static Camera Look(string name, float x, params System.Type[] components)
	{
		Camera c = Build.Add<Camera>(name, null);
		foreach (System.Type t in components) c.gameObject.AddComponent(t);
		c.transform.position = new Vector3(x, 7.3f, 0);
		c.transform.rotation = Quaternion.Euler(90, 0, 0);
		return c;
	}
}
