/*
 * Builds the loading scene: a GUI camera with a panel manager, the loading and connection-error
 * panels, and MissionLoadScript, which gets the manager and the loading panel's progress bar.
 */
using UnityEngine;

// UI_Loading: MissionLoadScript loads the selected level, with its panel manager (loading, or the connection error) and progress bar.
public static class LoadingLevel
{
	public static void Make()
	{
		GameObject gui = new GameObject("GUI Camera", typeof(Camera));
		gui.camera.orthographic = true;
		UIPanelManager pm = Build.Add<UIPanelManager>("PanelManager", gui.transform);
		// Only this panel starts active and becomes CurrentPanel; Panel_Connect stays hidden until
		// the manager brings it in.
		Transform loading = Build.Panel("Panel_Loading", pm, true);
		Build.Text("Text_Loading", loading, "LOADING", "LOADING");
		Transform connect = Build.Panel("Panel_Connect", pm);
		Build.Text("Text_Connect", connect, "CONNECTION ERROR", "CONNECTION ERROR");
		UIBtnLoadScene garage = Build.Add<UIBtnLoadScene>("Button_Garage", connect);
		garage.scene = "UI_MainMenu";
		Build.Text("Label", garage.transform, "GARAGE", "GARAGE");

		MissionLoadScript load = Build.Add<MissionLoadScript>("MissionLoadScript", null);
		load.LoadScreen = pm;
		load.ProgressSlider = Build.Add<UIProgressBar>("ProgressBar", loading);
	}
}
