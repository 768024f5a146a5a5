using UnityEngine;

// A race level (the five built-in tracks and User, a user's track; only the track data differs): the GameDirector with the
// Bridge and GeneratePlot, the path, pickups and props generators with placeholder prefabs (art is blank), and the props' data.
public static class RaceLevel
{
	const int propLayer = 12;	// the props' clearances, which keep other props away while they are placed

	public static void Make()
	{
		Transform prefabs = Build.Obj("Prefabs", null).transform;
		prefabs.gameObject.SetActive(false);
		GameObject go = new GameObject("GameDirector", typeof(Bridge), typeof(GeneratePlot));
		GameDirector director = go.AddComponent<GameDirector>();
		director.bridge = (Bridge)go.GetComponent(typeof(Bridge));
		director.bridge.inTrackLength = 2000;
		director.path = Build.Add<GeneratePath>("Track", null);
		director.path.betweenNodeCount = 24;	// even, so that the road's strips of half as many points each cover the whole loop
		Build.Fill(director.path, prefabs);	// the asphalt and dirt materials, the barrier

		director.pickups = Build.Add<GeneratePickups>("Pickups", null);
		director.pickups.prefabPickup = Build.Add<Pickup>("Pickup", prefabs);
		director.pickups.prefabPickup.visual = Build.Obj("Visual", director.pickups.prefabPickup.transform, typeof(MeshRenderer));

		GenerateProps props = director.props = Build.Add<GenerateProps>("Props", null);
		props.layerProps = props.layerFill = 1 << propLayer;
		props.layerTrack = 1 << Layers.Track;
		props.checkpoint = Prop("Checkpoint", prefabs, 4);
		props.mountains = new[] { Prop("Mountain", prefabs, 40), Prop("Hill", prefabs, 25) };
		props.fills = new[] {
			new DataPropFill { prop = Prop("Tree", prefabs, 3), randomRotate = true, minScale = 0.8f, maxScale = 1.3f },
			new DataPropFill { prop = Prop("Rock", prefabs, 2), randomRotate = true } };
		props.passes = new[] {
			new DataPropPass { name = "Tyres", props = new[] { Prop("Tyres", prefabs, 1) }, interval = 3, minAngle = 1, maxAngle = 20, chanceOn = 0.6f, chanceOff = 0.2f, turn = PropTurnPosition.Outside } };
	}

	// A prop with its clearance, a sphere of its radius on the props' layer.
	static TrackProp Prop(string name, Transform prefabs, float radius)
	{
		TrackProp prop = Build.Add<TrackProp>(name, prefabs);
		prop.radius = radius;
		SphereCollider clearance = Build.Add<SphereCollider>("Clearance", prop.transform);
		clearance.radius = radius;
		clearance.gameObject.layer = propLayer;
		prop.clearance = clearance;
		return prop;
	}
}
