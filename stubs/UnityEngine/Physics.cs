// Stand-in for the Unity engine's physics (Physics, colliders, Rigidbody, casts, trigger/collision/mouse events): written from the game's calls, not Unity's code.
// Every collider is tested by its world axis-aligned bounds, a mesh collider's casts and overlaps then by its triangles;
// solid contacts raise events but are not resolved (bodies pass through).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum ConfigurableJointMotion { Locked, Limited, Free }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		/// <summary>
		/// This stub always gives the collider's transform. Unity gives the attached rigidbody's
		/// transform when there is one, and the collider's only otherwise.
		/// </summary>
		public Transform transform { get { return collider ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider ? collider.attachedRigidbody : null; } }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class Joint : Component { }
	// Its axes are the world's (configuredInWorldSpace, the default axes): a locked axis holds the body still along or about it.
	public class ConfigurableJoint : Joint
	{
		public ConfigurableJointMotion xMotion, yMotion, zMotion, angularXMotion, angularYMotion, angularZMotion;
		/// <summary>
		/// This stub never reads this field and always uses world axes. In Unity it is false by
		/// default, and then the axes come from the joint's own axis settings.
		/// </summary>
		public bool configuredInWorldSpace;
		internal static Vector3 Hold(Vector3 v, ConfigurableJointMotion x, ConfigurableJointMotion y, ConfigurableJointMotion z)
		{ return new Vector3(x == ConfigurableJointMotion.Locked ? 0 : v.x, y == ConfigurableJointMotion.Locked ? 0 : v.y, z == ConfigurableJointMotion.Locked ? 0 : v.z); }
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Rigidbody attachedRigidbody { get { for (Transform t = transform; t; t = t.parent) { var r = t.GetComponent(typeof(Rigidbody)) as Rigidbody; if (r) return r; } return null; } }
		internal bool Live { get { return this && enabled && gameObject.activeInHierarchy; } }
		// World AABB of the local box (centre c, half size e) under this transform.
		internal Bounds World(Vector3 c, Vector3 e)
		{
			Vector3 s = transform.lossyScale; Quaternion q = transform.rotation;
			Vector3 a = q * new Vector3(e.x * s.x, 0, 0), b = q * new Vector3(0, e.y * s.y, 0), d = q * new Vector3(0, 0, e.z * s.z);
			return new Bounds(transform.TransformPoint(c), new Vector3(Abs(a.x) + Abs(b.x) + Abs(d.x), Abs(a.y) + Abs(b.y) + Abs(d.y), Abs(a.z) + Abs(b.z) + Abs(d.z)) * 2);
		}
		static float Abs(float f) { return MathF.Abs(f); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds { get { return World(center, size * 0.5f); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds { get { Vector3 s = transform.lossyScale; float r = radius * MathF.Max(MathF.Abs(s.x), MathF.Max(MathF.Abs(s.y), MathF.Abs(s.z))); return new Bounds(transform.TransformPoint(center), Vector3.one * (r * 2)); } }
	}

	public class MeshCollider : Collider
	{
		Mesh mesh;
		public bool smoothSphereCollisions;
		// Unset, it takes the MeshFilter's mesh, as Unity does when the collider is added.
		public Mesh sharedMesh { get { if (!mesh) { var f = GetComponent(typeof(MeshFilter)) as MeshFilter; if (f) mesh = f.sharedMesh; } return mesh; } set { mesh = value; } }
		public override Bounds bounds { get { Mesh m = sharedMesh; return m ? World(m.bounds.center, m.bounds.extents) : base.bounds; } }
		// Its triangles in the world, three corners each.
		internal Vector3[] Triangles()
		{
			Vector3[] v = sharedMesh.vertices; int[] t = sharedMesh.triangles; var w = new Vector3[t.Length];
			for (int i = 0; i < t.Length; i++) w[i] = transform.TransformPoint(v[t[i]]);
			return w;
		}
		// The point of the triangle nearest to p: on its plane if inside it, else on its nearest edge.
		internal static Vector3 Nearest(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
		{
			Vector3 n = Vector3.Cross(b - a, c - a), q = p - n * (Vector3.Dot(p - a, n) / Vector3.Dot(n, n));
			if (Vector3.Dot(Vector3.Cross(b - a, q - a), n) >= 0 && Vector3.Dot(Vector3.Cross(c - b, q - b), n) >= 0 && Vector3.Dot(Vector3.Cross(a - c, q - c), n) >= 0) return q;
			Vector3 e = Edge(p, a, b), f = Edge(p, b, c), g = Edge(p, c, a);
			return (e - p).sqrMagnitude < (f - p).sqrMagnitude ? ((e - p).sqrMagnitude < (g - p).sqrMagnitude ? e : g) : ((f - p).sqrMagnitude < (g - p).sqrMagnitude ? f : g);
		}
		// Whether one of its triangles is within r of p.
		internal bool Touches(Vector3 p, float r)
		{
			Vector3[] w = Triangles();
			for (int i = 0; i < w.Length; i += 3) if ((Nearest(p, w[i], w[i + 1], w[i + 2]) - p).sqrMagnitude <= r * r) return true;
			return false;
		}
		static Vector3 Edge(Vector3 p, Vector3 a, Vector3 b) { Vector3 ab = b - a; return a + ab * Math.Clamp(Vector3.Dot(p - a, ab) / Vector3.Dot(ab, ab), 0, 1); }
	}

	public class Rigidbody : Component
	{
		public float mass = 1, drag, angularDrag = 0.05f;
		public Vector3 velocity, angularVelocity, centerOfMass;
		public bool useGravity = true, isKinematic, freezeRotation;
		Vector3 acc, dv, tacc, tdv;
		bool sleeping;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { Add(ref acc, ref dv, force, mode); }
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { Add(ref tacc, ref tdv, torque, mode); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { AddForce(force, mode); AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode); }
		// Force and Impulse divide by the mass (torques too: a unit inertia per mass); Force and Acceleration act over the step.
		void Add(ref Vector3 a, ref Vector3 d, Vector3 f, ForceMode m)
		{
			sleeping = false;
			if (m == ForceMode.Force || m == ForceMode.Impulse) f = f / mass;
			if (m == ForceMode.Force || m == ForceMode.Acceleration) a = a + f; else d = d + f;
		}
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
		public void Sleep() { sleeping = true; velocity = angularVelocity = Vector3.zero; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }
		internal void Step(float dt)
		{
			if (!isKinematic && !sleeping)
			{
				velocity = (velocity + (useGravity ? Physics.gravity : Vector3.zero) * dt + acc * dt + dv) * Math.Clamp(1 - drag * dt, 0, 1);
				angularVelocity = freezeRotation ? Vector3.zero : (angularVelocity + tacc * dt + tdv) * Math.Clamp(1 - angularDrag * dt, 0, 1);
				var j = (ConfigurableJoint)GetComponent(typeof(ConfigurableJoint));
				if (j) { velocity = ConfigurableJoint.Hold(velocity, j.xMotion, j.yMotion, j.zMotion); angularVelocity = ConfigurableJoint.Hold(angularVelocity, j.angularXMotion, j.angularYMotion, j.angularZMotion); }
				transform.position = transform.position + velocity * dt;
				float a = angularVelocity.magnitude * dt;
				if (a > 0) { Vector3 ax = angularVelocity.normalized * MathF.Sin(a / 2); transform.rotation = new Quaternion(ax.x, ax.y, ax.z, MathF.Cos(a / 2)) * transform.rotation; }
			}
			acc = dv = tacc = tdv = Vector3.zero;
		}
	}

	public static class Physics
	{
		public const int kDefaultRaycastLayers = ~4;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		class Contact { public Collider a, b; public bool trigger; public int step; }
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		static readonly Dictionary<(int, int), Contact> contacts = new Dictionary<(int, int), Contact>();
		static int step;

		static (int, int) Key(Collider a, Collider b) { int i = a.GetInstanceID(), j = b.GetInstanceID(); return i < j ? (i, j) : (j, i); }
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true) { if (ignore) ignored.Add(Key(collider1, collider2)); else ignored.Remove(Key(collider1, collider2)); }
		static List<Collider> Live() { var l = new List<Collider>(); foreach (Collider c in Object.FindObjectsOfType(typeof(Collider))) if (c.Live) l.Add(c); return l; }
		static bool InMask(Collider c, int mask) { return ((1 << c.gameObject.layer) & mask) != 0; }
		static float C(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		// A ray (radius 0) or a sphere swept along it (the bounds grown by the radius) against a collider's bounds, a cast starting inside
		// missing it; a mesh collider's bounds, then its triangles along the part of the ray within them.
		internal static bool Cast(Collider c, Ray ray, float radius, out RaycastHit hit, float max)
		{
			hit = default(RaycastHit);
			Bounds b = c.bounds; Vector3 o = ray.origin, d = ray.direction.normalized, r = Vector3.one * radius, lo = b.min - r, hi = b.max + r;
			float tn = float.NegativeInfinity, tf = float.PositiveInfinity; int ax = 0;
			for (int i = 0; i < 3; i++)
			{
				float oi = C(o, i), di = C(d, i);
				if (MathF.Abs(di) < 1e-9f) { if (oi < C(lo, i) || oi > C(hi, i)) return false; continue; }
				float t0 = (C(lo, i) - oi) / di, t1 = (C(hi, i) - oi) / di;
				if (t0 > t1) { float t = t0; t0 = t1; t1 = t; }
				if (t0 > tn) { tn = t0; ax = i; }
				if (t1 < tf) tf = t1;
			}
			if (tn > tf || tf < 0 || tn > max) return false;
			if (c is MeshCollider m && m.sharedMesh) return Sweep(m, o, d, radius, MathF.Max(tn, 0), MathF.Min(tf, max), ref hit);
			if (tn < 0) return false;
			float sg = C(d, ax) > 0 ? -1 : 1;
			hit.normal = new Vector3(ax == 0 ? sg : 0, ax == 1 ? sg : 0, ax == 2 ? sg : 0);
			hit.point = o + d * tn - hit.normal * radius; hit.distance = tn; hit.collider = c;
			return true;
		}
		// The first distance from..to along the ray at which a triangle is within the radius: the distance to a triangle is
		// convex along a line, so its least is found by thirds, then the first point within by halves before it.
		static bool Sweep(MeshCollider m, Vector3 o, Vector3 d, float radius, float from, float to, ref RaycastHit hit)
		{
			Vector3[] w = m.Triangles(); bool any = false;
			for (int i = 0; i < w.Length; i += 3)
			{
				Func<float, float> gap = t => (MeshCollider.Nearest(o + d * t, w[i], w[i + 1], w[i + 2]) - (o + d * t)).magnitude - radius;
				float lo = from, hi = to;
				for (int k = 0; k < 40; k++) { float a = lo + (hi - lo) / 3, b = hi - (hi - lo) / 3; if (gap(a) < gap(b)) hi = b; else lo = a; }
				if (gap(lo) > 1e-3f) continue;
				float near = from;
				for (int k = 0; k < 40; k++) { float mid = (near + lo) / 2; if (gap(mid) <= 1e-3f) lo = mid; else near = mid; }
				if (any && lo >= hit.distance) continue;
				any = true; hit.distance = lo; hit.collider = m;
				hit.point = MeshCollider.Nearest(o + d * lo, w[i], w[i + 1], w[i + 2]);
				hit.normal = Vector3.Cross(w[i + 1] - w[i], w[i + 2] - w[i]).normalized;
				if (Vector3.Dot(hit.normal, d) > 0) hit.normal = -hit.normal;
			}
			return any;
		}
		static bool Nearest(Ray ray, float radius, out RaycastHit hit, float max, int mask)
		{
			hit = default(RaycastHit); bool any = false; RaycastHit h;
			foreach (Collider c in Live()) if (InMask(c, mask) && Cast(c, ray, radius, out h, max) && (!any || h.distance < hit.distance)) { hit = h; any = true; }
			return any;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = kDefaultRaycastLayers) { return Nearest(ray, 0, out hitInfo, distance, layerMask); }
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = kDefaultRaycastLayers) { return Nearest(new Ray(origin, direction), radius, out hitInfo, distance, layerMask); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			var l = new List<Collider>();
			foreach (Collider c in Live())
			{
				Bounds b = c.bounds; Vector3 lo = b.min, hi = b.max;
				Vector3 q = new Vector3(Math.Clamp(position.x, lo.x, hi.x), Math.Clamp(position.y, lo.y, hi.y), Math.Clamp(position.z, lo.z, hi.z));
				if (!InMask(c, layerMask) || (q - position).sqrMagnitude > radius * radius) continue;
				if (!(c is MeshCollider m && m.sharedMesh && !m.Touches(position, radius))) l.Add(c);
			}
			return l.ToArray();
		}
		static bool Overlap(Bounds a, Bounds b) { Vector3 p = a.min, q = a.max, r = b.min, s = b.max; return p.x <= s.x && r.x <= q.x && p.y <= s.y && r.y <= q.y && p.z <= s.z && r.z <= q.z; }

		// Once per fixed step: move the bodies, then find each body's collider overlaps and send Enter/Stay/Exit.
		internal static void Simulate(float dt)
		{
			foreach (Rigidbody r in Object.FindObjectsOfType(typeof(Rigidbody))) if (r) r.Step(dt);
			List<Collider> cs = Live(); int n = cs.Count; var bs = new Bounds[n]; var rs = new Rigidbody[n];
			for (int i = 0; i < n; i++) { bs[i] = cs[i].bounds; rs[i] = cs[i].attachedRigidbody; }
			step++;
			for (int i = 0; i < n; i++)
			{
				if (!rs[i]) continue;
				for (int j = 0; j < n; j++)
				{
					if (i == j || rs[j] == rs[i] || (rs[j] && j < i) || !cs[i].Live || !cs[j].Live) continue;
					Collider a = cs[i], b = cs[j]; var k = Key(a, b);
					if (ignored.Contains(k) || !Overlap(bs[i], bs[j])) continue;
					bool trig = a.isTrigger || b.isTrigger;
					if (!trig && rs[i].isKinematic && (!rs[j] || rs[j].isKinematic)) continue;
					Contact c; bool stay = contacts.TryGetValue(k, out c);
					if (!stay) contacts[k] = c = new Contact { a = a, b = b, trigger = trig };
					c.step = step; Raise(c, stay ? "Stay" : "Enter");
				}
			}
			foreach (var k in new List<(int, int)>(contacts.Keys)) { Contact c = contacts[k]; if (c.step != step) { contacts.Remove(k); Raise(c, "Exit"); } }
		}
		static void Raise(Contact c, string phase)
		{
			if (c.trigger) { Send(c.a, "OnTrigger" + phase, c.b); Send(c.b, "OnTrigger" + phase, c.a); }
			else { Send(c.a, "OnCollision" + phase, new Collision { collider = c.b }); Send(c.b, "OnCollision" + phase, new Collision { collider = c.a }); }
		}
		// To the collider's object and to its rigidbody's object, if that is another.
		static void Send(Collider c, string msg, object arg)
		{
			if (!c || !c.gameObject.activeInHierarchy) return;
			c.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody r = c.attachedRigidbody;
			if (r && r.gameObject != c.gameObject) r.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
		}

		// Once a frame before Update: a left click sends OnMouseDown to the nearest collider under the mouse.
		internal static void MouseEvents()
		{
			if (!Input.GetMouseButtonDown(0)) return;
			Camera cam = Camera.main; RaycastHit h;
			if (!cam) return;
			if (Raycast(cam.ScreenPointToRay(Input.mousePosition), out h, cam.farClipPlane, cam.cullingMask & kDefaultRaycastLayers))
				h.collider.gameObject.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
