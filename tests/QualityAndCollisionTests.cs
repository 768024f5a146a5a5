/*
 * Checks the quality manager, the Protected value store, collision groups and the trigger sensors
 * and trackers. Each test starts from PlayerLoop.Reset and advances whole frames with
 * PlayerLoop.Frame. The builders assemble the objects a level would have: Quality registers a Hits
 * recorder for "quality" messages, Groups configures a CollisionGroupManager before it wakes, and
 * Body, Pickup and Zone place 1 m boxes at the origin so they overlap on the next frame. Log
 * captures Console.Out so the asserts can match error and warning lines. Device values such as
 * SystemInfo and PlayerPrefs are static, so a test sets the ones it depends on.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class QualityAndCollisionTests
{
	// What a level's own scripts would do with the sensors' messages and the quality message: note them.
	public class Hits : MonoBehaviour
	{
		/// <summary>
		/// Messages are kept in arrival order, and the tests compare the whole list, so an extra or
		/// missing send changes the result.
		/// </summary>
		public List<string> got = new List<string>();
		/// <summary>
		/// These handlers are private and nothing here calls them; the sensors reach them by
		/// message name, passing the collider they saw.
		/// </summary>
		void SensorAll(Collider c) { got.Add("SensorAll " + c.name); }
		void SensorComponent(Collider c) { got.Add("SensorComponent " + c.name); }
		/// <summary>
		/// The first update has no old setting, so the null-conditional gives null and the entry
		/// reads "&gt;Medium".
		/// </summary>
		void _QualityUpdated(MessageQualityUpdated m) { got.Add(m.oldSetting?.name + ">" + m.newSetting.name); }
	}

	static string Log(System.Action run)
	{
		var w = new StringWriter(); var was = System.Console.Out;
		System.Console.SetOut(w);
		// Console.Out is restored in finally, so an exception from run still leaves later output
		// going to the console.
		try { run(); } finally { System.Console.SetOut(was); }
		return w.ToString();
	}

	// Low needs nothing; Medium shader model 2, 64 MB, post-processing and depth textures; High shadows and 512 MB too.
	static QualityManager Quality()
	{
		// Global and Hits sit on the manager's own object, so the listener registered below is the
		// one whose list the asserts read through q.GetComponent<Hits>().
		var q = new GameObject("Global", typeof(Global), typeof(Hits)).AddComponent<QualityManager>();
		q.qualitySettings = new[] {
			new QualitySetting { name = "Low", unityQualityLevel = QualityLevel.Fastest, graphicsRequirements = new GraphicsRequirements { shaderModel = ShaderModels.Dinosaur, videoMemory = 0, postProcessing = false, depthRenderTextures = false, shadows = false } },
			new QualitySetting { name = "Medium", qualityLevelIndex = 1, graphicsRequirements = new GraphicsRequirements { shadows = false } },
			new QualitySetting { name = "High", qualityLevelIndex = 2, unityQualityLevel = QualityLevel.Fantastic, graphicsRequirements = new GraphicsRequirements { videoMemory = 512 } } };
		Messenger.use.Listen("quality", q.GetComponent<Hits>());
		return q;
	}

	[Fact]
	public void QualityManagerTakesTheBestSupportedSettingThenLowersAndRaisesIt()
	{
		PlayerLoop.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		QualityManager q = Quality();
		// The manager picks its setting on this first frame and saves the choice under
		// "QualitySetting".
		PlayerLoop.Frame();
		Assert.Equal("Medium", PlayerPrefs.GetString("QualitySetting"));	// the device has 256 MB and no shadows
		Assert.Equal(QualityLevel.Good, QualitySettings.currentLevel);
		// Lowering takes effect at once: Unity's level is Fastest without another frame.
		q.LowerQuality();
		Assert.Equal(QualityLevel.Fastest, QualitySettings.currentLevel);
		q.RaiseQuality();
		// The second raise would reach High, which needs 512 MB against the device's 256, so the
		// setting stays at Medium and only one "Low>Medium" message follows.
		q.RaiseQuality();
		PlayerLoop.Frame();
		Assert.Equal("Medium", q.currentSetting.name);
		Assert.Equal(new[] { ">Medium", "Medium>Low", "Low>Medium" }, q.GetComponent<Hits>().got);
	}

	[Fact]
	public void QualityManagerKeepsAStoredLowerSettingRefusesUnknownOrUnsupportedAndFailsEachUnmetNeed()
	{
		PlayerLoop.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		// A stored choice below the best supported one is kept rather than raised.
		PlayerPrefs.SetString("QualitySetting", "Low");
		QualityManager q = Quality();
		PlayerLoop.Frame();
		// Ultra is not in the list and High is unsupported, so both calls are refused and logged,
		// and the setting stays at Low.
		string log = Log(() => { q.SetQualitySetting("Ultra"); q.SetQualitySetting("High"); });
		Assert.Equal("Low", q.currentSetting.name);	// though Medium passes
		Assert.Contains("Error: Trying to set unknown quality setting: Ultra", log);
		Assert.Contains("Warning: System does not support setting: High", log);

		PlayerLoop.Reset();	// a device short of shader model 2, memory, image effects and depth textures
		Shader sm2 = Shader.Find("Hidden/ShaderModel2_0");
		sm2.isSupported = SystemInfo.supportsImageEffects = false;
		SystemInfo.graphicsMemorySize = 32;
		SystemInfo.renderTextureFormats = new RenderTextureFormat[0];
		q = Quality();
		PlayerLoop.Frame();
		// These are restored only after the frame that measured them, so the assert shows that
		// High's results were stored on that frame and not measured again on read.
		sm2.isSupported = SystemInfo.supportsImageEffects = true;
		SystemInfo.graphicsMemorySize = 256;
		SystemInfo.renderTextureFormats = new[] { RenderTextureFormat.ARGB32, RenderTextureFormat.Depth };
		// High sets only videoMemory, so its other needs are GraphicsRequirements' defaults; all
		// five flags being set shows that every unmet need is recorded, not just the first.
		Assert.Equal(GraphicsTestResults.FailedShaderModel | GraphicsTestResults.FailedVideoMemory | GraphicsTestResults.FailedPostProcessing | GraphicsTestResults.FailedDepthRenderTextures | GraphicsTestResults.FailedShadows, q.qualitySettings[2].testResults);
	}

	[Fact]
	public void ProtectedKeepsValuesEncryptedAndReadsThemBack()
	{
		PlayerLoop.Reset();
		var p = new GameObject("Protected").AddComponent<Protected>();
		PlayerLoop.Frame();
		p.SetFloat("time", 1.5f);
		// AddToFloat returns the new sum: 1.5 + 2.5 = 4.
		Assert.Equal(4f, p.AddToFloat("time", 2.5f));
		p.AddToInt("points", 7);
		p.AddToInt("points", 3);
		// The static instance is read here and gives the same values that were written through p.
		Assert.Equal(4f, Protected.instance.GetFloat("time"));
		Assert.Equal(10, Protected.instance.GetInt("points"));
		// The stored form of 10 is not its plain text.
		Assert.NotEqual("10", p.hashInts["points"]);
		// Keys that were never set read as zero.
		Assert.Equal(0, p.GetInt("none"));
		Assert.Equal(0f, p.GetFloat("none"));
	}

	// A manager with the level's groups, set while its object is inactive, as a scene loads it; names split at commas.
	static void Groups(params string[][] groups)
	{
		var go = new GameObject("Physics");
		go.SetActive(false);
		// RemoveEmptyEntries turns an empty name list into an empty array rather than one empty
		// name. Group indexes follow the argument order, so in these tests Everything is 0,
		// Pickups 1, Ghosts 2 and the fourth group 3.
		go.AddComponent<CollisionGroupManager>().groups = System.Array.ConvertAll(groups, g => new DataCollisionGroup { name = g[0], excludes = g[1].Split(',', System.StringSplitOptions.RemoveEmptyEntries), includes = g[2].Split(',', System.StringSplitOptions.RemoveEmptyEntries) });
		go.SetActive(true);
	}

	// A kinematic body with a 1 m box at the origin, in the groups given.
	static GameObject Body(string name, int layer, params int[] groups)
	{
		var go = new GameObject(name, typeof(BoxCollider), typeof(Rigidbody)) { layer = layer };
		// Kinematic, so physics does not move the body; the tests move it only by setting its
		// position.
		go.rigidbody.isKinematic = true;
		// One CollisionGroup is added per index, so a body can belong to several groups.
		foreach (int g in groups) go.AddComponent<CollisionGroup>().typeIndex = g;
		return go;
	}

	// A 1 m trigger at the origin in group 1 that tracks what is in it.
	static TriggerTrackByLayer Pickup()
	{
		var go = new GameObject("Pickup", typeof(BoxCollider), typeof(TriggerTrackByLayer));
		go.collider.isTrigger = true;
		// Group 1 is Pickups in the tests' group order.
		go.AddComponent<CollisionGroup>().typeIndex = 1;
		return go.GetComponent<TriggerTrackByLayer>();
	}

	/// <summary>
	/// Each row is a name, its excluded groups and its included groups, comma-separated; Ghosts
	/// excludes Pickups.
	/// </summary>
	static readonly string[] Everything = { "Everything", "", "" }, Pickups = { "Pickups", "", "" }, Ghosts = { "Ghosts", "Pickups", "" };

	[Fact]
	public void CollisionGroupsMakeAGhostMissAPickupUnlessAnotherOfItsGroupsIncludesIt()
	{
		PlayerLoop.Reset();
		// Collectors includes Pickups, so a body in both Ghosts and Collectors still meets the
		// pickup.
		Groups(Everything, Pickups, Ghosts, new[] { "Collectors", "", "Pickups" });
		TriggerTrackByLayer pickup = Pickup();
		Body("Ghost", 0, 2);
		GameObject collector = Body("Collector", 0, 2, 3);
		PlayerLoop.Frame();
		// Only the collector, in groups 2 and 3, is seen; the ghost, in group 2 alone, is not.
		Assert.Equal(collector, Assert.Single(pickup.GetObjects(0)));
	}

	[Fact]
	public void CollisionGroupsLogUnknownNamesAndPutAnUnregisteredColliderBack()
	{
		PlayerLoop.Reset();
		// Stray refers to groups that do not exist, and each unknown name is logged separately.
		string log = Log(() => Groups(Everything, Pickups, Ghosts, new[] { "Stray", "Nada", "Nope" }));
		Assert.Contains("Error: Unknown physics group: Nope", log);
		Assert.Contains("Error: Unknown physics group: Nada", log);
		TriggerTrackByLayer pickup = Pickup();
		GameObject ghost = Body("Ghost", 0, 2);
		PlayerLoop.Frame();
		Assert.Empty(pickup.GetObjects(0));
		// With its CollisionGroup disabled, the ghost leaves its group, and on the next frame the
		// pickup sees it like an ungrouped body.
		ghost.GetComponent<CollisionGroup>().enabled = false;
		PlayerLoop.Frame();
		Assert.Equal(ghost, Assert.Single(pickup.GetObjects(0)));
	}

	// A 1 m trigger at the origin with every sensor and tracker, sending to hits; the component sensors look for Car, the mask takes layer 8.
	static GameObject Zone(Hits hits)
	{
		var go = new GameObject("Zone", typeof(BoxCollider), typeof(SensorEnter), typeof(SensorEnterComponent), typeof(SensorStay), typeof(SensorStayComponent), typeof(TriggerTrackByLayer), typeof(TriggerTrackMask));
		go.collider.isTrigger = true;
		foreach (Component c in go.GetComponents(typeof(MonoBehaviour)))
		{
			// GetField returns null for a type without that public field, and ?. then skips it, so
			// each component gets only the fields it has.
			c.GetType().GetField("sendTo")?.SetValue(c, hits.gameObject);
			c.GetType().GetField("componentName")?.SetValue(c, "Car");
		}
		// 1 << 8 is 256, the bit for layer 8 alone.
		go.GetComponent<TriggerTrackMask>().layer = 1 << 8;
		return go;
	}

	[Fact]
	public void SensorsAndTrackersSeeACarEnterStayAndLeaveATrigger()
	{
		PlayerLoop.Reset();
		var hits = new GameObject("Hits").AddComponent<Hits>();
		GameObject zone = Zone(hits), car = Body("Car", 8);
		// The disabled car keeps its place, and the component sensors only need a Car component to
		// be present.
		car.AddComponent<Car>().enabled = false;	// a car that isn't driven
		PlayerLoop.Frame();
		// The first frame fires only the enter sensors, one message from each.
		Assert.Equal(new[] { "SensorAll Car", "SensorComponent Car" }, hits.got);
		Assert.Equal(car, Assert.Single(zone.GetComponent<TriggerTrackByLayer>().GetObjects(8)));
		Assert.Equal(car, Assert.Single(zone.GetComponent<TriggerTrackMask>().GetObjects()));
		PlayerLoop.Frame();
		Assert.Equal(4, hits.got.Count);	// the stay sensors too
		// Moved 5 m right, the two 1 m boxes no longer overlap, so the car leaves the zone; no
		// message is added for leaving.
		car.transform.position = Vector3.right * 5;
		PlayerLoop.Frame();
		Assert.Equal(4, hits.got.Count);
		Assert.Empty(zone.GetComponent<TriggerTrackByLayer>().GetObjects(8));
		Assert.Empty(zone.GetComponent<TriggerTrackMask>().GetObjects());
	}

	[Fact]
	public void SensorsAndTrackersSkipIgnoredCollidersTheIgnoreRaycastLayerOtherTriggersAndIgnoredPairs()
	{
		PlayerLoop.Reset();
		var hits = new GameObject("Hits").AddComponent<Hits>();
		GameObject zone = Zone(hits), plain = Body("Plain", 8), ignored = Body("Ignored", 8), raycast = Body("Raycast", Layers.IgnoreRaycast);
		ignored.AddComponent<Car>().enabled = false;
		raycast.AddComponent<Car>().enabled = false;
		// This second trigger on layer 8 checks that a trigger is reported by the stay sensor but
		// not tracked.
		Body("Trigger", 8).collider.isTrigger = true;
		// Unseen overlaps the zone, but collision between the pair is ignored, so nothing reports
		// it.
		Physics.IgnoreCollision(zone.collider, Body("Unseen", 8).collider);
		zone.GetComponent<SensorStay>().ignore = zone.GetComponent<TriggerTrackByLayer>().ignoreColliders = zone.GetComponent<TriggerTrackMask>().ignoreColliders = new[] { ignored.collider };
		PlayerLoop.Frame();
		// The enter messages from the first frame are dropped, so only stays are compared.
		hits.got.Clear();
		PlayerLoop.Frame();	// stays only; the component sensor has no ignore list
		// SensorStay reports Plain and Trigger but not Ignored, Raycast or Unseen.
		// SensorStayComponent reports Ignored, the only Car outside the IgnoreRaycast layer.
		Assert.Equal(new[] { "SensorAll Plain", "SensorComponent Ignored", "SensorAll Trigger" }, hits.got);
		Assert.Equal(plain, Assert.Single(zone.GetComponent<TriggerTrackByLayer>().GetObjects(8)));
		// The by-layer tracker keeps the IgnoreRaycast body under that layer, and neither tracker
		// lists the trigger.
		Assert.Equal(raycast, Assert.Single(zone.GetComponent<TriggerTrackByLayer>().GetObjects(Layers.IgnoreRaycast)));
		Assert.Equal(plain, Assert.Single(zone.GetComponent<TriggerTrackMask>().GetObjects()));
	}
}
