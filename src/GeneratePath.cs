/*
 * Turns a closed loop of control positions into a ring of TrackPoints, and then into road meshes
 * and barriers. CreateTrackPointsFromPositions samples a Catmull-Rom curve through the nodes. It
 * then runs banking, speed, averaging and outer-edge passes in a fixed order, each reading fields
 * the earlier ones wrote on the shared points array. After that it totals the length, picks
 * checkpoints and fills each point's four-edge positions array. GenerateMeshes rebuilds the
 * points, cuts them into chunks and emits three strips per chunk, then GenerateObjects lines both
 * far edges with barriers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GeneratePath : MonoBehaviour
{
	public Material materialAsphalt;
	public Material materialDirt;
	
	public Transform[] path;
	/// <summary>
	/// Passed as steps to CreateTrackPointsFromPositions, which raises it to at least 10, and
	/// halved in GenerateMeshes to set how many points each mesh chunk spans.
	/// </summary>
	public int betweenNodeCount = 25;
	public TrackPoint[] points;
	public Vector3[] nodes;
	/// <summary>
	/// Half-width of the road: raw edges start scale units either side of the curve, and it also
	/// scales the banking offset and the UV advance.
	/// </summary>
	public float scale = 5;
	
	public Transform prefabBarrier;
	
	/// <summary>
	/// Verge widths as multiples of the half-width: outerMin on both sides, plus up to outerMax on
	/// the side picked by the sign of the smoothed angle.
	/// </summary>
	public float outerMin = 0.5f;
	public float outerMax = 2.0f;
	
	/// <summary>
	/// How many points back the smoothed angle is read when sizing the verge at the current point.
	/// </summary>
	public int outerOffset = 3;
	/// <summary>
	/// Lerp factors for the running verge width: outerSmoothUp while it grows, outerSmoothDown
	/// while it shrinks, so at the defaults widening reacts twice as fast as narrowing.
	/// </summary>
	public float outerSmoothUp = 0.4f;
	public float outerSmoothDown = 0.2f;
	
	[HideInInspector] public float length;
	[HideInInspector] public Vector3 center;
	
	[HideInInspector] public Vector3[] hull;
	[HideInInspector] public Vector3[] hullSmooth;
	
	[HideInInspector] public TrackPoint[] checkpoints;
	
	public bool UseBridge = true;
	
	/// <summary>
	/// V texture coordinate carried from one GenerateStrip call to the next, so the texture runs on
	/// across chunk seams; GenerateMeshes resets it to 0.5.
	/// </summary>
	private float uvPosition = 0.5f;
	
	public TrackPoint[] CreateTrackPointsFromTransforms(Transform[] nodes, int steps)
	{
		ArrayList positions = new ArrayList();
		foreach(Transform node in nodes)
		{
			positions.Add(node.position);
		}
		Vector3[] nodePositions = (Vector3[])positions.ToArray(typeof(Vector3));
		return this.CreateTrackPointsFromPositions(nodePositions, steps);
	}
	
	/// <summary>
	/// Wraps the index into the ring: with 100 points, -1 gives 99 and 105 gives 5. An index below
	/// -points.Length stays negative after the modulo, so neighbour offsets must be smaller than
	/// the point count.
	/// </summary>
	public TrackPoint GetPoint(int index)
	{
		return points[(index + points.Length) % points.Length];
	}
	
	public TrackPoint GetPoint(float percent)
	{
		// Mathf.Repeat folds percent into 0..1 first, so 1.25 on 200 points gives index 50.
		int index = (int)(Mathf.Repeat(percent, 1.0f) * points.Length);
		return this.GetPoint(index);
	}
	
	public void Generate()
	{
		Bridge bridge = (Bridge)FindObjectOfType(typeof(Bridge));
		
		// The returned array is not needed here, because CreateTrackPointsFromPositions also
		// stores it in points.
		CreateTrackPointsFromPositions(bridge.track.controlPoints, betweenNodeCount);
	}
	
	public TrackPoint[] CreateTrackPointsFromPositions(Vector3[] nodes, int steps)
	{
		// An empty node list returns null and leaves points, nodes and the hull unchanged.
		if (nodes.Length < 1) return null;
		
		if (steps < 10) steps = 10;
		
		this.nodes = nodes;
		GenerateHull(nodes);
		List<TrackPoint> list = new List<TrackPoint>();
		//An array used to interpolate through all the points and get an evenly spaced array of points
		IEnumerator enumerator = Interpolate.NewCatmullRom(nodes, steps - 1, true);
		
		//Starting point for our interpolator
		Vector3 start = nodes[0];
		Vector3 last = start;
		//First val calculated with a valid final point, so skip
		enumerator.MoveNext();
		for (; enumerator.MoveNext(); )
		{
			//Save the val as the current point
			Vector3 val = ((Vector3)(enumerator.Current));
			TrackPoint tPoint = new TrackPoint();
			tPoint.point = val;
			// center starts on the curve; CalculateAverages later shifts it sideways by the
			// smoothed banking offset.
			tPoint.center = tPoint.point;
			
			// The sample equal to nodes[0] is added before the break below, so it ends up as the
			// last point.
			list.Add(tPoint);
			
			last = ((Vector3)(enumerator.Current));
			//If we're back where we started, exit
			if (last == start)
			{
				break;
			}
		}
		
		points = list.ToArray();

		// Order matters: banking writes tangent, angle, edges and offset; speed reads angle;
		// averaging reads offset and angle and writes avgAngle and angleSmooth; the outer pass
		// reads angleSmooth and the final edges.
		CalculateBanking();
		CalculateMaxSpeed();
		CalculateAverages();
		CalculateOuter();

		// length covers the chain from the first to the last point without the closing segment;
		// each point's lengthToHere includes the segment leaving it.
		length = 0;
		for (int i = 0; i < points.Length - 1; i++)
		{
			TrackPoint previous = GetPoint(i);
			TrackPoint next = GetPoint(i + 1);
			
			length += Vector3.Distance(previous.center, next.center);
			
			previous.lengthToHere = length;
			
		}

		CalculateCheckpoints();

		for (int i = 0; i < points.Length; i++)
		{
			TrackPoint p = points[i];
			
			// percent runs from 0 on the first point to 1 on the last: with 201 points, point 100
			// gets 0.5.
			p.percent = i * 1.0f / (points.Length - 1);
			// Edges ordered left to right; GenerateStrip uses indices 0 to 3 to choose the pair a
			// strip spans.
			p.positions = new Vector3[] {
				p.farLeft,
				p.left,
				p.right,
				p.farRight
			};
		}
		
		return(points);
	}
	
	/// <summary>
	/// The loop runs 50 points past the end, so the first points, whose wrapped prev.tangent was
	/// not yet set on the first lap, are recomputed with it.
	/// </summary>
	void CalculateBanking()
	{
		for (int i = 0; i < points.Length + 50; i++)
		{		
			TrackPoint point = GetPoint(i);
			TrackPoint next = GetPoint(i + 1);
			TrackPoint prev = GetPoint(i -1);
			
			// Equals (next - prev) / 2, a central difference; only its direction is kept.
			Vector3 tangent = (next.point - point.point + (point.point - prev.point)) / 2.0f;
			tangent.Normalize();
			point.tangent = tangent;
			
			float angle = Helpers.AngleSigned(point.tangent, prev.tangent, Vector3.up);
			point.angle = angle;
			
			float absoluteAngle = Mathf.Abs(angle);
			
			// Cross with up gives the horizontal left of travel in Unity axes: tangent (0,0,1)
			// gives side (-1,0,0).
			Vector3 side = Vector3.Cross(tangent, Vector3.up);
			
			point.left = point.center + (side * scale);
			point.right = point.center - (side * scale);
			 
			float percent = Helpers.PercentInRange(absoluteAngle, 0, 5.0f);
			// Offset follows the turn angle's share of the 0..5 range, signed by turn direction
			// and scaled by 1.5 times the half-width.
			point.offset = percent * Mathf.Sign(angle) * 1.5f * scale;
		}
	}
	
	/// <summary>
	/// Each smoothing step writes into a temporary field or a later loop, so neighbours are read
	/// before they change.
	/// </summary>
	void CalculateAverages()
	{
		for (int i = 0; i < points.Length; i++)
		{
			float total = 0;
			int count = 0;
			// 21-point window centred on i.
			for (int j = -10; j <= 10; j++)
			{
				total += GetPoint(i + j).offset;
				count++;
			}
			
			GetPoint(i).temp1 = (total / count);
		}
		
		for (int i = 0; i < points.Length; i++)
		{
			TrackPoint point = points[i];
			point.offset = point.temp1;
			

			// right - left points rightwards, so a positive offset moves both edges right by the
			// same amount and the width is kept.
			Vector3 side = (point.right - point.left);
			side.y = 0;
			side.Normalize();

			point.left = point.left + (side * point.offset);
			point.right = point.right + (side * point.offset);
			
			point.center = (point.left + point.right) / 2;
			
			Vector3 pos = point.center;
			pos.y = 0;
			Vector3 posNext = GetPoint(i + 1).center;
			posNext.y = 0;
			Vector3 posPrev = GetPoint(i - 1).center;
			posPrev.y = 0;
			
			
			float angle = Helpers.AngleSigned(posNext - pos, pos - posPrev, Vector3.up);
			
			point.center = (point.left + point.right) / 2;
		}
		
		for (int i = 0; i < points.Length; i++)
		{
			TrackPoint point = GetPoint(i);
			TrackPoint next = GetPoint(i + 1);
			
			// Tangent becomes the forward difference of the shifted centres, and the edges are
			// rebuilt along its perpendicular at their former distances and heights.
			Vector3 tangent = next.center - point.center;
			tangent.Normalize();
			point.tangent = tangent;
			
			Vector3 side = Vector3.Cross(tangent, Vector3.up);
			
			side.Normalize();
			
			point.side = side;
			 
			
			Vector3 left = point.center + (side * (point.left - point.center).magnitude);
			left.y = point.left.y;
			point.left = left;
			Vector3 right = point.center + (side * -1 * (point.right - point.center).magnitude);
			right.y = point.right.y;
			point.right = right;
		}
		
		for (int i = 0; i < points.Length; i++)
		{
			float total = 0;
			float totalRight = 0;
			int count = 0;
			for (int j = -2; j <= 2; j++)
			{
				total += GetPoint(i + j).left.y;
				totalRight += GetPoint(i + j).right.y;
				count++;
			}
			
			TrackPoint point = points[i];
			point.temp1 = (total / count);
			point.temp2 = (totalRight / count);
		}
		
		center = Vector3.zero;

		for (int i = 0; i < points.Length; i++)
		{
			TrackPoint point = points[i];
			
			// Edges are flattened to y = 0, while the centroid averages centre positions, which
			// keep their own y.
			Vector3 left = point.left;
			left.y = 0;
			point.left = left;
			Vector3 right = point.right;
			right.y = 0;
			point.right = right;
			
			center += point.center;
		}
		
		center /= points.Length;
		
		for (int i = 0; i < points.Length; i++)
		{	
			float total = 0;
			float totalRaw = 0;
			int count = 0;
			for (int j = -6; j <= 6; j++)
			{
				// Over 13 points, avgAngle averages absolute angles to measure how much the road
				// bends, while angleSmooth keeps the sign so opposite turns cancel.
				total += Mathf.Abs(GetPoint(i + j).angle);
				totalRaw += GetPoint(i + j).angle;
				count++;
			}
			
			TrackPoint point = points[i];
			point.avgAngle = (total / count);
			point.angleSmooth = (totalRaw / count);
		}
	}
	
	/// <summary>
	/// Speed at each point comes from the turn angle 15 points ahead, passed to Helpers.RemapRange
	/// with 1..3 mapped onto 1..0, so sharper coming turns give lower values; each point's index is
	/// stamped here too.
	/// </summary>
	void CalculateMaxSpeed()
	{
		for (int i = 0; i < points.Length; i++)
		{
			
			TrackPoint point = this.GetPoint(i);
			TrackPoint next = this.GetPoint(i + 15);
			point.index = i;
			
			float speed = Helpers.RemapRange(Mathf.Abs(next.angle), 1.0f, 3.0f, 1.0f, 0);
			
			point.speed = speed;
		}
	}
	
	/// <summary>
	/// The first pass keeps running left and right widths, starting from 0 at point 0, that chase a
	/// target of outerMin plus an eased bend term; the second averages them over 13 points; the
	/// third places farLeft and farRight.
	/// </summary>
	void CalculateOuter()
	{
		float maxLeft = 0;
		float maxRight = 0;
		
		for (int i = 0; i < points.Length; i++)
		{
			TrackPoint point = this.GetPoint(i);
			TrackPoint prev = this.GetPoint(i - outerOffset);
			
			Vector3 dir = point.left - point.center;
			dir = dir.normalized * scale;

			float normal = this.outerMin;
			float normalRight = this.outerMin;
			
			float percent = Helpers.PercentInRange(Mathf.Abs(prev.angleSmooth), 0, 6.0f);
			
			percent = Mathfx.EaseInOutCubic(0, 1, percent);
			
			float extra = percent * outerMax;
			
			// A negative smoothed angle widens the left verge; any other value widens the right.
			if (prev.angleSmooth < 0)
			{
				normal += extra;
			}
			else
			{
				normalRight += extra;
			}
			
			// Example with defaults: maxLeft 0.5 and target 2.5 use outerSmoothUp 0.4, giving 0.5
			// + 0.4 × 2 = 1.3.
			maxLeft = Mathf.Lerp(maxLeft, normal, normal <= maxLeft ? outerSmoothDown : outerSmoothUp);
			point.temp1 = maxLeft;
			maxRight = Mathf.Lerp(maxRight, normalRight, normalRight <= maxRight ? outerSmoothDown : outerSmoothUp);
			point.temp2 = maxRight;
		}
		
		for (int i = 0; i < points.Length; i++)
		{
			float total = 0;
			float totalRight = 0;
			int count = 0;
			for (int j = -6; j <= 6; j++)
			{
				total += GetPoint(i + j).temp1;
				totalRight += GetPoint(i + j).temp2;
				count++;
			}
			
			TrackPoint point = this.GetPoint(i);
			point.temp3 = (total / count);
			point.temp4 = (totalRight / count);
		}
		
		for (int i = 0; i < points.Length; i++)
		{
			TrackPoint point = this.GetPoint(i);
			
			Vector3 dir = point.left - point.center;

			
			// dir is the centre-to-left offset, whose length is the half-width, so temp3 of 1.3
			// with half-width 5 puts farLeft 6.5 units beyond left.
			point.farLeft = point.left + dir * point.temp3;
			point.farRight = point.right + dir * -1 * point.temp4;
		}
	}
	
	/// <summary>
	/// Splits the points into three blocks of points.Length / 3 and in each marks the first point
	/// with avgAngle below 0.85 that is strictly lower than both neighbours. A block yields at most
	/// one checkpoint and may yield none; points past 3 × size are never searched.
	/// </summary>
	TrackPoint[] CalculateCheckpoints()
	{
		int divisions = 3;
		
		int size = points.Length / divisions;
		float cutoff = 0.85f;
		
		UnityScript.Lang.Array tempList = new UnityScript.Lang.Array();
		
		for (int i = 0; i < divisions; i++)
		{
			int offset = size * i;
			
			bool found = false;
			
			for (int j = 0; j < size; j++)
			{
				if (found) continue;
				
				TrackPoint point = GetPoint(offset + j + 0);
				TrackPoint next = GetPoint(offset + j + 1);
				TrackPoint prev = GetPoint(offset + j - 1);
				
				if (point.avgAngle >= cutoff) continue;
				if (next.avgAngle <= point.avgAngle || prev.avgAngle <= point.avgAngle) continue;
				
				tempList.Add(point);
				point.isCheckpoint = true;
				found = true;
			}
		}
		
		this.checkpoints = (TrackPoint[])tempList.ToBuiltin(typeof(TrackPoint));
		
		return points;
	}
	
	/// <summary>
	/// Projects the nodes onto XZ, stores their convex hull at y = 0, then walks each edge,
	/// including the closing one, emitting points at most 5 apart into hullSmooth. The local list
	/// named points hides the field inside this method.
	/// </summary>
	void GenerateHull(Vector3[] nodes)
	{
		List<Vector2> points = new List<Vector2>();
		foreach (var node in nodes)
		   points.Add(new Vector2(node.x, node.z));

		List<Vector2> hullPoints = Hulls.MakeConvexHull(points);
		
		List<Vector3> hullActual = new List<Vector3>();
		
		foreach (var hp in hullPoints)
			hullActual.Add(new Vector3(hp.x, 0, hp.y));
		
		hull = hullActual.ToArray();
		hullActual.Clear();
		
		//Smooth hull
		float maxSpace = 5;
		for (int i = 0; i < hull.Length; i++)
		{
			Vector3 node = hull[i];
			Vector3 forward = hull[(i + 1) % hull.Length];
			
			Vector3 dir = forward - node;
			dir.Normalize();
			
			float distance = Vector3.Distance(node, forward);
			// An edge of 12 gives count 2 and points at 0 and 6 along it; an edge shorter than 5
			// gives count 0 and adds nothing.
			int count = (int)(distance / maxSpace);
			float distanceAmount = distance / count;
			
			for (int j = 0; j < count; j++)
			{
				Vector3 step = node + dir * distanceAmount * j;
				hullActual.Add(step);
			}
		}
		
		hullSmooth = hullActual.ToArray();
	}
	
	public void GenerateMeshes ()
	{
		this.DestroyMeshes();
		this.points = this.CreateTrackPointsFromPositions(GameDirector.use.bridge.track.controlPoints, betweenNodeCount);
		
		// At the default 25 this is 12 points per chunk.
		int divisions = betweenNodeCount / 2;
		
		uvPosition = 0.5f;
		
		// Each chunk spans divisions + 1 points, so neighbouring chunks share their boundary row.
		for (int i = 0; i < points.Length / divisions; i++)
		{
			this.GenerateStrip(1, 2, i, divisions, materialAsphalt, true, "Track", Layers.Track);
			this.GenerateStrip(0, 1, i, divisions, materialDirt, false, "DirtL", Layers.TrackDirt);
			this.GenerateStrip(2, 3, i, divisions, materialDirt, false, "DirtR", Layers.TrackDirt);
		}
		
		this.GenerateObjects();
	}

	/// <summary>
	/// Vertices are stored relative to the middle point's centre and the GameObject is placed
	/// there, which keeps world positions while giving each chunk its own origin.
	/// </summary>
	void GenerateStrip (int from, int to, int x, int divisions, Material material, bool isMain, string name, int layer)
	{
		int offset = x * divisions;
		
		Vector3[] verts = new Vector3[2 * (divisions + 1)];
		Color[] colors = new Color[verts.Length];
		Vector2[] uvs = new Vector2[verts.Length];
		
		Vector3 center = this.GetPoint(offset + (divisions  / 2)).center;
		
		for (int i = 0; i < verts.Length; i += 2)
		{
			int current = i / 2;
			float percentRaw = (i * 1.0f) / verts.Length;
			
			TrackPoint point = this.GetPoint(offset + current);
			TrackPoint next = this.GetPoint(offset + current + 1);
			TrackPoint prev = this.GetPoint(offset + current - 1);

			verts[i + 1] = point.positions[from] - center;
			verts[i] = point.positions[to] - center;
			
			float widthMod = 1;
			float colThing = 0;
			
			// On dirt the U coordinate tracks the strip width, so an 8-unit verge gets U 0.8 on
			// its to side; asphalt uses 1 there, and every strip uses 0 on the from side.
			if (!isMain) widthMod = Vector3.Distance(point.positions[from], point.positions[to]) * 0.1f;
			
			uvs[i] = new Vector2(widthMod, uvPosition);
			uvs[i + 1] = new Vector2(colThing, uvs[i].y);
			
			// V advances by half the centre spacing over scale and keeps going through uvPosition
			// into later strips.
			uvPosition += ((next.center - point.center).magnitude * 0.5f / scale);
			
			// Colours carry data: r is track percent, g the position within this strip, b speed, a
			// turn sharpness.
			Color c;
			c.r = point.percent;
			c.g = percentRaw;
			c.b = point.speed;
			c.a = Helpers.PercentInRange(Mathf.Abs(point.angle), 0, 5.0f);
			
			colors[i] = c;
			colors[i + 1] = c;
		}
		
		// Two triangles per step between rows: 12 divisions give 26 vertices, 24 triangles and 72
		// indices.
		int[] tri = new int[divisions * 2 * 3];
		

		for (int i = 0; i < tri.Length; i += 3)
		{
			int current = i / 3;
			
			// Triangle k uses vertices k, k+1 and k+2; odd k reverses the order so the triangles
			// along the zigzag share one winding.
			if (current % 2 == 0)
			{
				tri[i] = current;
				tri[i + 1] = current + 1;
				tri[i + 2] = current + 2;
			}
			else
			{
				tri[i] = current + 2;
				tri[i + 1] = current + 1;
				tri[i + 2] = current;
			}
		}
		
		Mesh mesh = new Mesh();
		mesh.name = name + " " + x;
		mesh.vertices = verts;
        mesh.triangles = tri;
        mesh.uv = uvs;
        mesh.colors = colors;
        mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		
		GameObject obj = new GameObject("Dynamic " + x);
		obj.transform.position = center;
		obj.transform.parent = this.transform;
		// TrackMesh is what DestroyMeshes searches for.
		obj.AddComponent(typeof(TrackMesh));
		obj.layer = layer;
		MeshFilter filter = (MeshFilter)obj.AddComponent(typeof(MeshFilter));
		filter.mesh = mesh;
		obj.AddComponent(typeof(MeshRenderer));
		obj.renderer.material = material;
		MeshCollider collider = (MeshCollider)obj.AddComponent(typeof(MeshCollider));
		collider.smoothSphereCollisions = true;
	}
	
	public void DestroyMeshes()
	{
		// DestroyImmediate also works in edit mode, where these regeneration calls run from the
		// editor.
		foreach(TrackMesh mesh in this.GetComponentsInChildren(typeof(TrackMesh)))
		{
			DestroyImmediate(mesh.gameObject);
		}
	}
	
	/// <summary>
	/// Every fourth point from 1, wrapping round, gets a barrier on each far edge. It is aimed at
	/// the far edge four points ahead, stretched on local z to that distance and dropped 0.3 units.
	/// TrackObject marks each barrier for DestroyObjects.
	/// </summary>
	public void GenerateObjects()
	{
		this.DestroyObjects();
		
		int count = 0;
		
		GameObject staticBarriers = null;
		
		staticBarriers = new GameObject("Static Barriers");
		staticBarriers.transform.parent = transform;
		
		for (int i = 1; i <= points.Length; i += 4)
		{
			TrackPoint current = points[i % points.Length];
			TrackPoint next = points[(i + 4) % points.Length];
			
			Transform barrierR = (Transform)Instantiate(prefabBarrier, current.farRight, Quaternion.identity);
	
			barrierR.LookAt(next.farRight);
			float len = (next.farRight - current.farRight).magnitude;
			
			barrierR.localScale = new Vector3(barrierR.localScale.x, barrierR.localScale.y, len);
			barrierR.position = new Vector3(barrierR.position.x, barrierR.position.y - 0.3f, barrierR.position.z);
			
			barrierR.gameObject.AddComponent(typeof(TrackObject));
			
			barrierR.parent = staticBarriers.transform;
			
			Transform barrierL = (Transform)Instantiate(prefabBarrier, current.farLeft, Quaternion.identity);
			
			barrierL.LookAt(next.farLeft);
			float len2 = (next.farLeft - current.farLeft).magnitude;
			
			barrierL.localScale = new Vector3(barrierL.localScale.x, barrierL.localScale.y, len2);
			barrierL.position = new Vector3(barrierL.position.x, barrierL.position.y - 0.3f, barrierL.position.z);
			
			barrierL.gameObject.AddComponent(typeof(TrackObject));
			barrierL.parent = staticBarriers.transform;
			
			count++;
		}
		
		// Merges the barrier children for static batching.
		StaticBatchingUtility.Combine(staticBarriers);
	}
	
	public void DestroyObjects()
	{
		foreach(TrackObject obj in this.GetComponentsInChildren(typeof(TrackObject)))
		{
			DestroyImmediate(obj.gameObject);
		}
	}
	
	/// <summary>
	/// Rebuilds the track from the Bridge on every gizmo draw while selected. The loop starts at 1
	/// and runs to points.Length, so (i - 1) % points.Length is never negative.
	/// </summary>
	public void OnDrawGizmosSelected()
	{
		Bridge bridge = (Bridge)FindObjectOfType(typeof(Bridge));

		bridge.Initialize();

		Generate();
		
		Gizmos.color = Color.white;
		Gizmos.DrawSphere(center, 5);
		
		float percent;
		Color c;
		
		for (int i = 1; i <= points.Length; i++)
		{
			TrackPoint point = points[(i + 0) % points.Length];
			TrackPoint next = points[(i + 1) % points.Length];
			TrackPoint last = points[(i - 1) % points.Length];
			
			Gizmos.color = Color.green;
			Gizmos.DrawRay(point.point, point.tangent * Vector3.Distance(point.point, next.point));
			
			Gizmos.color = Color.yellow;
			
			Gizmos.DrawLine(point.point, next.point);
			
			Gizmos.color = Color.white;
			
			
			Gizmos.DrawLine(point.center, next.center);
			
			percent = 0.5f;
			
			c = Gizmos.color;
			c.a = percent;
			Gizmos.color = c;
			
			Gizmos.DrawLine(point.left, next.left);
			Gizmos.DrawLine(point.right, next.right);
			
			Gizmos.color = Color.red;
			Gizmos.DrawLine(point.center, point.left);
			
			Vector3 pointLevel = point.left;
			pointLevel.y = 0;
			
			percent = 0.5f;
			
			c = Gizmos.color;
			c.a = percent;
			Gizmos.color = c;
			Gizmos.DrawLine(point.left, pointLevel);
			
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(point.center, point.right);
			
			Vector3 pointLevelRight = point.right;
			pointLevelRight.y = 0;
			
			percent = 0.5f;
			
			c = Gizmos.color;
			c.a = percent;
			Gizmos.color = c;
			Gizmos.DrawLine(point.right, pointLevelRight);
			
			Gizmos.color = Colorx.brown;
			Gizmos.DrawLine(point.left, point.farLeft);
			Gizmos.DrawLine(point.right, point.farRight);
			
			Gizmos.color = Color.white;
			Gizmos.DrawLine(point.farLeft, next.farLeft);
			Gizmos.DrawLine(point.farRight, next.farRight);
			
			Gizmos.color = Color.white;
			Gizmos.DrawRay(point.center, point.side * 3);
			
			Gizmos.color = Color.yellow;
			
			percent = 0.3f;
			
			c = Gizmos.color;
			c.a = percent;
			Gizmos.color = c;
			
			Gizmos.DrawRay(point.center, Vector3.up * 5 * point.speed);
		}
		
		Gizmos.color = Color.white;
		for (int j = 0; j < hull.Length; j++)
		{
			Gizmos.DrawWireSphere(hull[j], 2);
			Gizmos.DrawLine(hull[j], hull[(j + 1) % hull.Length]);
		}
		
		percent = 0.25f;
		
		c = Gizmos.color;
		c.a = percent;
		Gizmos.color = c;
		
		for (int j = 0; j < hullSmooth.Length; j++)
			Gizmos.DrawWireSphere(hullSmooth[j], 2);
			
		Gizmos.color = Color.green;
		Gizmos.DrawRay(points[0].center, Vector3.up * 20);
		Gizmos.DrawRay(points[0].left, Vector3.up * 20);
		Gizmos.DrawRay(points[0].right, Vector3.up * 20);
		
		foreach(TrackPoint checkpoint in checkpoints)
		{
			Gizmos.color = Color.yellow;
			Gizmos.DrawRay(checkpoint.center, Vector3.up * 20);
			Gizmos.DrawRay(checkpoint.left, Vector3.up * 20);
			Gizmos.DrawRay(checkpoint.right, Vector3.up * 20);
		}
		
		for (int j = 0; j < nodes.Length; j++)
		{
			Gizmos.color = Color.green;
			
			percent = 0.85f;
			
			c = Gizmos.color;
			c.a = percent;
			Gizmos.color = c;
			
			Gizmos.DrawWireSphere(nodes[j], 10);
			Gizmos.color = Color.black;
			Gizmos.DrawLine(nodes[j], nodes[(j + 1) % nodes.Length]);
		}
		
	}


}
