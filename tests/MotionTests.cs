/*
 * Tests for the physics and motion components. Each test builds a level under an inactive root,
 * adds each component under test with the parts it needs, and sets its fields. It then activates
 * the root so every object wakes at once, runs frames of the player loop, and checks positions,
 * rotations, masses and states. Level, Add and Near are shared by all the tests, and Hits records
 * which bodies a collider struck.
 */
using UnityEngine;
using Xunit;

public class MotionTests
{
	// A level's root, inactive while the test sets its objects' fields; activating it wakes them all, as a loaded level does.
	static Transform Level() { var go = new GameObject("Level"); go.SetActive(false); return go.transform; }
	/// <summary>
	/// Builds an object named after T under the parent, with the listed component types, and adds T
	/// itself last; the result is cast back to T.
	/// </summary>
	static T Add<T>(Transform parent, params System.Type[] with) where T : Component { return (T)Build.Obj(typeof(T).Name, parent, with).AddComponent(typeof(T)); }
	/// <summary>
	/// Compares by the length of the difference, so 0.01 m is the whole tolerance and not a
	/// per-axis one; the message prints both vectors.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual); }
	/// <summary>
	/// Names are appended rather than replaced, so a second hit would show up as a longer string.
	/// </summary>
	class Hits : MonoBehaviour { public string seen = ""; void OnCollisionEnter(Collision c) { seen += c.gameObject.name; } }

	[Fact]
	public void BodiesTakeTheirMassCentreSleepAndOwnGravity()
	{
		PlayerLoop.Reset();
		Transform level = Level();
		// The child body below also gets a Rigidbody, so its mass of 3 shows that doChildren
		// reached it and not only the body that holds ScaleMass.
		var heavy = Add<ScaleMass>(level, typeof(Rigidbody));
		heavy.scaleFactor = 3; heavy.doChildren = true;
		var low = Add<SetCenterOfMass>(heavy.transform, typeof(Rigidbody));
		low.centerOfMass = -Vector3.up;
		var asleep = Add<SleepOnAwake>(level, typeof(Rigidbody));
		var shown = asleep.gameObject.AddComponent<VisualizeSleep>();
		var pulled = Add<ObjectGravity>(level, typeof(Rigidbody));
		// Built-in gravity is off, so only ObjectGravity's one-unit pull along x acts on this
		// body.
		pulled.rigidbody.useGravity = false; pulled.gravity = Vector3.right;
		level.gameObject.SetActive(true);
		PlayerLoop.Frames(50);
		Assert.Equal(3, heavy.rigidbody.mass);
		Assert.Equal(3, low.rigidbody.mass);
		// The body is unrotated, so its world centre is its position plus the local offset of one
		// unit down.
		Near(low.transform.position + -Vector3.up, low.rigidbody.worldCenterOfMass);
		// At 0.02 s a frame, 50 frames are 1 s, and a 1 m/s² pull from rest gives a velocity of 1
		// m/s along x.
		Near(Vector3.right, pulled.rigidbody.velocity);
		Assert.Equal(Vector3.zero, asleep.transform.position);	// gravity doesn't wake it
		// The gizmo colour is green while the body sleeps and red once it is awake.
		shown.OnDrawGizmos();	// as the editor draws it
		Assert.Equal(Color.green, Gizmos.color);
		asleep.rigidbody.WakeUp();
		shown.OnDrawGizmos();
		Assert.Equal(Color.red, Gizmos.color);
	}

	[Fact]
	public void SpringPullsItsBodiesTogetherAndLockTo2DHoldsThePlaneUntilUnlocked()
	{
		PlayerLoop.Reset();
		Transform level = Level();
		var spring = Add<Spring>(level, typeof(Rigidbody));
		var other = Build.Obj("Other", level, typeof(Rigidbody)).rigidbody;
		// The bodies start 4 m apart against a rest length of 2 m, so the spring pulls them
		// together.
		other.position = new Vector3(4, 0, 0);
		spring.connectedBody = other; spring.length = 2;
		var flat = Add<LockTo2D>(level, typeof(Rigidbody));
		spring.rigidbody.useGravity = other.useGravity = flat.rigidbody.useGravity = false;
		level.gameObject.SetActive(true);
		PlayerLoop.Frame();
		// A velocity change of one on every axis pushes the body along x, y and z and spins it on
		// all three; the lock must keep z and the x and y angles at zero.
		flat.rigidbody.AddForce(Vector3.one, ForceMode.VelocityChange);
		flat.rigidbody.AddTorque(Vector3.one, ForceMode.VelocityChange);
		PlayerLoop.Frames(10);
		Assert.True(spring.transform.position.x > 0.1f);
		// Both bodies have the same default mass, so each moves the same distance toward the
		// other: the spring's x equals how far the other came in from 4.
		Assert.Equal(4 - other.position.x, spring.transform.position.x, 3);
		Vector3 p = flat.transform.position, e = flat.transform.eulerAngles;
		Assert.True(p.x > 0 && p.y > 0 && p.z == 0 && e.x == 0 && e.y == 0 && e.z > 0, p + " " + e);
		flat.Unlock();
		// A frame passes after Unlock before the next push, so the push is checked against the
		// unlocked body.
		PlayerLoop.Frame();
		flat.rigidbody.AddForce(Vector3.one, ForceMode.VelocityChange);
		PlayerLoop.Frame();
		Assert.True(flat.transform.position.z > 0);
	}

	[Fact]
	public void ClickPushesTheBodyUnderTheMouseMimicTurnsAndAHierarchyIgnoresItself()
	{
		PlayerLoop.Reset();
		Transform level = Level();
		var cam = Add<MousePush>(level, typeof(Camera));
		// The camera is 10 m back on z, so a ray through the screen's centre runs along z to the
		// crate at the origin.
		cam.tag = "MainCamera"; cam.transform.position = new Vector3(0, 0, -10);
		var crate = Build.Obj("Crate", level, typeof(BoxCollider), typeof(Rigidbody)).rigidbody;
		var car = Build.Obj("Car", level, typeof(BoxCollider), typeof(Rigidbody));
		// The door sits inside the car's collider and touches the wall 0.5 m past the car's
		// centre; IgnoreHierarchy must leave only the wall's hit.
		var door = Add<IgnoreHierarchy>(car.transform, typeof(BoxCollider), typeof(Rigidbody), typeof(Hits));
		car.transform.position = new Vector3(5, 0, 0);
		Build.Obj("Wall", null, typeof(BoxCollider)).transform.position = new Vector3(5.5f, 0, 0);
		var turner = Add<RigidbodyMimicRotation>(level);
		turner.target = car.transform;
		level.gameObject.SetActive(true);
		PlayerLoop.Frame();
		// 512 by 384 is the centre of the 1024 by 768 screen that the other tests assume.
		Input.mousePosition = new Vector3(512, 384, 0);
		Input.SetMouseButton(0, true);
		car.transform.rotation = Quaternion.Euler(0, 30, 0);
		PlayerLoop.frameTime = 0.01f;	// the click's frame has no physics step; the next one pushes
		PlayerLoop.Frames(2);
		PlayerLoop.frameTime = 0.02f;
		Assert.Equal(100, crate.velocity.z, 1);	// 5000 N on 1 kg for a 0.02 s step
		Assert.Equal("Wall", door.GetComponent<Hits>().seen);	// not the car it sits in
		Assert.Equal(30, turner.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void FollowersMimicsAndCamerasTrackTheCarAsItDrives()
	{
		PlayerLoop.Reset();
		Transform level = Level();
		// With the Vertical axis held at 1 and speed 10, 50 frames of 0.02 s carry the car 10 m
		// along z.
		var car = Add<SimpleMovement>(level);
		car.speed = 10;
		var mimic = Add<MimicTransform>(level);
		mimic.mimicTransform = car.transform; mimic.localPositionOffset = Vector3.up;
		var pinned = mimic.gameObject.AddComponent<OverridePosition>();
		// OverridePosition pins the mimic's x to 7, while y keeps the one-unit offset above the
		// car, giving (7, 1, car z).
		pinned.xOverride = true; pinned.xPosition = 7;
		var xOnly = Add<MimicTransform>(level);
		// Only x is mimicked, and the car's x stays 0, so the offset of one counts on x alone and
		// the object stays at (1, 0, 0).
		xOnly.mimicTransform = car.transform; xOnly.mimicPosition = false; xOnly.mimicPositionX = true; xOnly.worldPositionOffset = Vector3.one;
		var lagged = Add<MimicTransformLagged>(level);
		lagged.mimicTransform = car.transform;
		var held = Add<SetPosition>(mimic.transform);
		// Although it is a child of the mimic, SetPosition leaves it with no parent, 2 m behind
		// the car and with y held at 3.
		held.followThis = car.transform; held.offset = -2 * Vector3.forward; held.yOverride = true; held.overridePosition.y = 3;
		var follow = Add<SmoothFollow>(level);
		follow.target = car.transform;
		var look = Add<SmoothLookAt>(level);
		look.target = car.transform; look.transform.position = new Vector3(100, 0, 0);
		var mover = Add<MoveTo>(level);
		// At 10 m/s, the 5 m to dest take 0.5 s, well inside the 50 frames, so the mover ends
		// exactly on dest.
		mover.speed = 10; mover.dest = new Vector3(0, 0, 5);
		level.gameObject.SetActive(true);
		Input.SetAxis("Vertical", 1);
		PlayerLoop.Frames(50);
		Vector3 at = car.transform.position;
		Assert.Equal(10, at.z, 2);
		Near(new Vector3(7, 1, at.z), mimic.transform.position);
		Near(new Vector3(1, 0, 0), xOnly.transform.position);	// the offset only on the mimicked axis
		Assert.InRange(lagged.transform.position.z, 1, at.z - 1);
		Assert.Null(held.transform.parent);
		Near(new Vector3(0, 3, at.z - 2), held.transform.position);
		Assert.Equal(at.z - 10, follow.transform.position.z, 2);
		Assert.InRange(follow.transform.position.y, 4, 5);	// rising to its height
		Assert.InRange(Vector3.Angle(look.transform.forward, at - look.transform.position), 0, 2);
		Assert.Equal(mover.dest, mover.transform.position);
	}

	[Fact]
	public void OrbitersCircleTheirCentresAndParentsCarryTheirChildren()
	{
		PlayerLoop.Reset();
		Transform level = Level();
		var sun = Add<Orbiter>(level);
		// The sun starts at the origin, 10 m from the planet; at 90 degrees a second it makes a
		// quarter turn in 1 s and ends at (10, 0, 10), while the planet stays put.
		sun.speed = 90; sun.target = Build.Obj("Planet", level).transform;
		sun.target.position = new Vector3(10, 0, 0);
		var moon = Add<RotateAround>(level);
		moon.target = Build.Obj("Post", level).transform; moon.axis = Vector3.up; moon.speed = 90; moon.height = 2;
		// The moon circles a post at the origin on a 5 m radius; a quarter turn from (5, 0, 0)
		// brings it to (0, 0, -5), raised 2 m by its height.
		moon.transform.position = new Vector3(5, 0, 0);
		var spin = Add<RotateSimple>(level);
		spin.speed = 90;
		var rider = Add<SetParent>(level);
		rider.parent = sun.target;
		level.gameObject.SetActive(true);
		PlayerLoop.Frames(50);
		Near(new Vector3(10, 0, 10), sun.transform.position);
		Near(new Vector3(10, 0, 0), sun.target.position);
		Near(new Vector3(0, 2, -5), moon.transform.position);
		Assert.Equal(moon.target, moon.transform.parent);
		Assert.Equal(90, spin.transform.eulerAngles.z, 1);
		Assert.Equal(sun.target, rider.transform.parent);
		Near(sun.target.position, rider.transform.position);
		// Disabling RotateAround releases the parent it took on activation, and this is checked
		// with no frame between.
		moon.enabled = false;
		Assert.Null(moon.transform.parent);
	}

	[Fact]
	public void CamerasPlaceTheGuiFollowTheMouseAndShowWhatIsInSight()
	{
		PlayerLoop.Reset();
		Transform level = Level();
		var cull = Add<CullDistances>(level, typeof(Camera));
		cull.tag = "MainCamera"; cull.transform.position = new Vector3(0, 0, -10);
		// Slot 8 is layer 8's cull distance; the pickup below is put on that layer.
		cull.distances[8] = 50;
		var sky = Add<SkyboxCamera>(level);
		sky.mimicCamera = cull.transform; sky.transform.rotation = Quaternion.Euler(0, 45, 0);
		var fov = Add<DeviceFOV>(level, typeof(Camera));
		// The camera is orthographic, and with a screen over 1000 pixels wide it takes FOV_iPad,
		// 4, as its orthographic size.
		fov.GUICamera = fov.camera; fov.camera.orthographic = true; fov.FOV_iPad = 4;
		sky.camera.cullingMask = fov.camera.cullingMask = 0;	// neither draws the level's layers
		var placed = Add<ViewportPosition>(level);
		// Viewport (1, 1) is the top-right corner: at size 4 and an aspect of 4:3, that is x 16/3
		// and y 4, with z kept at 5.
		placed.guiCamera = fov.camera; placed.viewportPosition = new Vector3(1, 1, 0); placed.transform.position = new Vector3(0, 0, 5);
		var gui = Add<PositionGUI>(level);
		gui.Position_iPad = Vector3.one; gui.Position_iPhone = Vector3.up;
		var mouse = Add<Mouse3D>(level);
		var pickup = Add<PickupRotate>(level, typeof(MeshRenderer));
		pickup.gameObject.layer = 8; pickup.transform.position = new Vector3(0, 0, 100);
		level.gameObject.SetActive(true);
		// x 1024 is the screen's right edge; Mouse3D places its object on that ray at depth 10,
		// the z = 0 plane seen from the camera.
		Input.mousePosition = new Vector3(1024, 384, 0);
		PlayerLoop.Frame();
		// The skybox camera copies the main camera's unrotated rotation and drops its own 45
		// degrees.
		Assert.Equal(Quaternion.identity, sky.transform.rotation);
		Assert.Equal(4, fov.camera.orthographicSize);
		Near(new Vector3(16 / 3f, 4, 5), placed.transform.position);
		Assert.Equal(Vector3.one, gui.transform.localPosition);	// an iPad: over 1000 pixels wide
		Near(Camera.main.ScreenToWorldPoint(new Vector3(1024, 384, 10)), mouse.transform.position);
		Assert.False(pickup.enabled);	// 110 m off, beyond its layer's 50 m
		// 30 m from the camera is within 50 m, so the pickup turns back on; 10 frames of 0.02 s
		// turning it 18 degrees is 90 degrees a second.
		pickup.transform.position = new Vector3(0, 0, 20);
		PlayerLoop.Frame();
		Quaternion turned = pickup.transform.rotation;
		PlayerLoop.Frames(10);
		Assert.Equal(18, Quaternion.Angle(turned, pickup.transform.rotation), 0);
		// Behind the camera the pickup is out of sight, though it is only 10 m away.
		pickup.transform.position = new Vector3(0, 0, -20);
		PlayerLoop.Frame();
		Assert.False(pickup.enabled);
	}
}
