// Stand-in for the Unity engine's Camera: a plain perspective or orthographic projection from the camera's transform (looking along +z) and the screen size, and what each camera sees (OnPreCull, OnBecameVisible/Invisible); written from the game's calls, not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, orthographicSize = 5, nearClipPlane = 0.3f, farClipPlane = 1000;
		public bool orthographic;
		public int cullingMask = -1;
		public float[] layerCullDistances = new float[32];
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public float aspect { get { return (float)pixelWidth / Math.Max(1, pixelHeight); } }
		/// <summary>
		/// Always the whole screen's width, and pixelHeight its height; Unity uses the part of the
		/// screen the camera's viewport rect covers.
		/// </summary>
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		// The first enabled, active camera tagged MainCamera.
		public static Camera main { get { foreach (Camera c in FindObjectsOfType(typeof(Camera))) if (c.enabled && c.CompareTag("MainCamera")) return c; return null; } }

		// Half the view's height at depth z.
		float Half(float z) { return orthographic ? orthographicSize : z * MathF.Tan(fieldOfView * MathF.PI / 360); }
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position); float h = Half(l.z);
			return new Vector3(l.x / (h * aspect) * 0.5f + 0.5f, l.y / h * 0.5f + 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position) { float h = Half(position.z); return transform.position + transform.rotation * new Vector3((position.x * 2 - 1) * h * aspect, (position.y * 2 - 1) * h, position.z); }
		public Vector3 WorldToScreenPoint(Vector3 position) { Vector3 v = WorldToViewportPoint(position); return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z)); }
		// From the near plane, away from the eye (or straight ahead when orthographic).
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 o = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.forward : (o - transform.position).normalized);
		}
		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(new Vector3(position.x / pixelWidth, position.y / pixelHeight, 0)); }

		// Once a frame after LateUpdate: each enabled camera's object gets OnPreCull; then a renderer that some camera starts or stops
		// seeing (its bounds' centre in view, on a layer the camera draws, nearer than the far plane or the layer's cull distance)
		// gets OnBecameVisible or OnBecameInvisible.
		static HashSet<Renderer> shown = new HashSet<Renderer>();
		internal static void Cull()
		{
			var cams = Array.FindAll(FindObjectsOfType(typeof(Camera)), c => ((Camera)c).enabled);
			foreach (Camera c in cams) c.gameObject.SendMessage("OnPreCull", SendMessageOptions.DontRequireReceiver);
			shown.RemoveWhere(r => !r);
			foreach (Renderer r in FindObjectsOfType(typeof(Renderer)))
				if (r.enabled && Array.Exists(cams, c => ((Camera)c).Sees(r)) ? shown.Add(r) : shown.Remove(r))
					r.gameObject.SendMessage(shown.Contains(r) ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
		}
		/// <summary>
		/// Only the bounds' centre is tested, so a renderer partly in view counts as unseen here;
		/// Unity tests the whole bounds against the view.
		/// </summary>
		bool Sees(Renderer r)
		{
			int layer = r.gameObject.layer; float cull = layerCullDistances[layer];
			Vector3 v = WorldToViewportPoint(r.bounds.center);
			return (cullingMask & 1 << layer) != 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1 && v.z >= nearClipPlane && v.z <= (cull > 0 ? Math.Min(cull, farClipPlane) : farClipPlane);
		}
	}
}
