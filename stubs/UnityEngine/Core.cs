// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform):
// written from the game's calls, not Unity's code. Objects live in one scene list; the player loop is in Loop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextID;
		int id = ++nextID;
		string objectName = "";
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }
		public int GetInstanceID() { return id; }
		/// <summary>
		/// Gives the short type name, such as "Cube (GameObject)"; Unity writes the full one, "Cube
		/// (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return id; }
		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		internal virtual Object Copy() { return (Object)MemberwiseClone(); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }
		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original is Component c) return ((GameObject)Clone(c.gameObject, position, rotation)).GetComponent(c.GetType());
			if (!(original is GameObject go)) { Object copy = original.Copy(); copy.id = ++nextID; return copy; }
			var map = new Dictionary<object, object>();
			GameObject clone = go.CloneTree(map, null);
			clone.name = go.name + "(Clone)";
			if (position.HasValue) { clone.transform.position = position.Value; clone.transform.rotation = rotation.Value; }
			foreach (var pair in map) if (pair.Value is Component nc && !(nc is Transform)) RemapFields(pair.Key, nc, map);
			clone.Awaken();
			return clone;
		}
		static readonly object skip = new object();
		// Copies a component's fields as Unity's serializer would: references into the copied hierarchy point into the copy.
		static void RemapFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engine = t.Assembly == typeof(Object).Assembly;
					if (!engine && (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
					object v = CopyValue(f.GetValue(from), map, engine);
					if (v != skip) f.SetValue(to, v);
				}
		}
		// Values as Unity's serializer copies them; what it doesn't serialize keeps the new script's own value.
		static object CopyValue(object v, Dictionary<object, object> map, bool engine)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object) return map.TryGetValue(v, out object m) ? m : v;
			if (v is Array a && (!engine || typeof(Object).IsAssignableFrom(a.GetType().GetElementType())))
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), map, false); if (e != skip) n.SetValue(e, i); }
				return n;
			}
			if (engine) return v;
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v) { object c = CopyValue(e, map, false); n.Add(c == skip ? null : c); }
				return n;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && type.GetConstructor(Type.EmptyTypes) != null)
			{
				object n = Activator.CreateInstance(type);
				RemapFields(v, n, map);
				return n;
			}
			return skip;
		}

		// As Unity's serializer leaves a script: no serialized field is null (strings empty, arrays and lists empty, plain classes made).
		internal static void InitSerialized(object o, int depth)
		{
			for (Type t = o.GetType(); t != null && t != typeof(MonoBehaviour) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
					{
						object v = f.GetValue(o);
						if (v is Array a && Plain(a.GetType().GetElementType(), depth))
							for (int i = 0; i < a.Length; i++) a.SetValue(Made(a.GetValue(i), a.GetType().GetElementType(), depth), i);
						else if (v == null && f.FieldType.IsArray) f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), 0));
						else if (v == null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(f.FieldType));
						else if (f.FieldType == typeof(string) || Plain(f.FieldType, depth)) f.SetValue(o, Made(v, f.FieldType, depth));
					}
		}
		static bool Plain(Type t, int depth)
		{
			return depth < 7 && t.IsClass && !t.IsArray && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System")
				&& (t.IsSerializable || t.Assembly == typeof(Object).Assembly) && t.GetConstructor(Type.EmptyTypes) != null;
		}
		static object Made(object v, Type t, int depth)
		{
			if (t == typeof(string)) return v ?? "";
			if (v == null) v = Activator.CreateInstance(t);
			InitSerialized(v, depth + 1);
			return v;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (obj) PlayerLoop.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (obj) obj.DestroyNow(); }
		internal virtual void DestroyNow() { destroyed = true; }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			if (go) go.transform.root.gameObject.kept = true;
		}
		public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool kept, activeSelf = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			this.components.Add(transform);
			all.Add(this);
			foreach (Type t in components) AddComponent(t);
		}
		public bool active { get { return activeSelf; } set { SetActive(value); } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) Activation(value);
		}
		public void SetActiveRecursively(bool state)
		{
			foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
			SetActive(state);
		}
		// Awake and OnEnable for newly active scripts, OnDisable for ones going inactive, through the children too.
		void Activation(bool on)
		{
			foreach (Component c in components.ToArray())
				if (c is Behaviour b)
				{
					if (on) b.Awake_();
					else if (b.awoken && b.enabled) { b.Call("OnDisable"); if (b is MonoBehaviour m) m.StopAllCoroutines(); }
				}
			foreach (Transform child in transform.children.ToArray()) if (child.gameObject.activeSelf) child.gameObject.Activation(on);
		}
		internal void Awaken() { if (activeInHierarchy) Activation(true); }
		internal GameObject CloneTree(Dictionary<object, object> map, Transform parent)
		{
			var go = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
			map[this] = go;
			map[transform] = go.transform;
			go.transform.SetParentLocal(parent);
			go.transform.localPosition = transform.localPosition;
			go.transform.localRotation = transform.localRotation;
			go.transform.localScale = transform.localScale;
			foreach (Component c in components)
			{
				if (c is Transform) continue;
				var nc = c.GetType().Assembly == typeof(Object).Assembly ? (Component)c.Copy() : (Component)Activator.CreateInstance(c.GetType(), true);
				InitSerialized(nc, 0);
				nc.gameObject = go;
				if (nc is Behaviour b) { b.awoken = b.started = false; if (c is Behaviour cb) b.enabledSelf = cb.enabledSelf; }
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in transform.children.ToArray()) child.gameObject.CloneTree(map, go.transform);
			return go;
		}
		internal override void DestroyNow()
		{
			if (destroyed) return;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
			foreach (Component c in components.ToArray()) c.DestroyNow();
			base.DestroyNow();
			transform.SetParentLocal(null);
			all.Remove(this);
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			InitSerialized(c, 0);
			c.gameObject = this;
			components.Add(c);
			if (c is Behaviour b && activeInHierarchy && !PlayerLoop.loading) b.Awake_();
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			return null;
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { Type t = FindType(type); return t == null ? null : GetComponent(t); }
		public Component[] GetComponents(Type type) { return components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray(); }
		public Component GetComponentInChildren(Type type) { Component[] all = GetComponentsInChildren(type); return all.Length > 0 ? all[0] : null; }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var found = new List<Component>();
			if (!includeInactive && !activeInHierarchy) return found.ToArray();
			found.AddRange(GetComponents(type));
			foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren(type, includeInactive));
			return found.ToArray();
		}
		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in all.ToArray())
				if (go.name == path[0] && go.activeInHierarchy)
				{
					if (path.Length == 1) return go;
					Transform t = go.transform.Find(path[1]);
					if (t) return t.gameObject;
				}
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Receive(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		bool Broadcast(string methodName, object parameter)
		{
			if (!activeInHierarchy) return false;
			bool received = Receive(methodName, parameter);
			foreach (Transform child in transform.children.ToArray()) received |= child.gameObject.Broadcast(methodName, parameter);
			return received;
		}
		// The method on every script of this object.
		bool Receive(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour m && !m.destroyed) received |= m.Send(methodName, value);
			return received;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string tag) { return go.tag == tag; }
		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (this is Behaviour b && b.awoken)
			{
				if (b.enabled && go.activeInHierarchy) b.Call("OnDisable");
				b.Call("OnDestroy");
				if (b is MonoBehaviour m) m.StopAllCoroutines();
			}
			base.DestroyNow();
			go.components.Remove(this);
		}
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public Component[] GetComponents(Type type) { return go.GetComponents(type); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
		public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return go.GetComponentsInChildren(type, includeInactive); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { go.BroadcastMessage(methodName, parameter); }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Camera camera { get { return go.camera; } }
		public AudioSource audio { get { return go.audio; } }
		public Animation animation { get { return go.animation; } }
	}

	public class Behaviour : Component
	{
		internal bool enabledSelf = true, awoken, started;
		public bool enabled
		{
			get { return enabledSelf; }
			set
			{
				if (enabledSelf == value) return;
				enabledSelf = value;
				if (awoken && go.activeInHierarchy) Call(value ? "OnEnable" : "OnDisable");
			}
		}
		internal void Awake_()
		{
			if (!awoken) { awoken = true; Call("Awake"); if (destroyed || !go.activeInHierarchy) return; }
			if (enabledSelf) Call("OnEnable");
		}
		internal bool Call(string method) { return Send(method, null); }
		static Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
		// A script's method by name, public or not, declared on its class or the nearest base; the one taking the argument if given.
		internal MethodInfo Method(string method, object arg)
		{
			string key = GetType().FullName + ":" + method;
			if (!methods.TryGetValue(key, out MethodInfo[] found))
			{
				var list = new List<MethodInfo>();
				for (Type t = GetType(); t != null && t != typeof(Behaviour) && list.Count == 0; t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == method && mi.GetParameters().Length <= 1) list.Add(mi);
				methods[key] = found = list.ToArray();
			}
			return found.Length == 0 ? null : Array.Find(found, x => x.GetParameters().Length == (arg == null ? 0 : 1)) ?? found[0];
		}
		internal static object[] Args(MethodInfo m, object arg) { return m.GetParameters().Length == 0 ? null : new[] { arg }; }
		// Calls a script's method by name as Unity's messages do; a coroutine method is started.
		internal bool Send(string method, object arg)
		{
			MethodInfo m = Method(method, arg);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(this, Args(m, arg));
				if (result is IEnumerator e && this is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
			catch (ArgumentException ex) { Debug.LogException(ex); }
			return true;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }
		public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time, -1); }
		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.Start(this, routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Method(methodName, value);
			if (m == null || m.GetParameters().Length != (value == null ? 0 : 1))
			{ Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return PlayerLoop.Start(this, (IEnumerator)m.Invoke(this, Args(m, value)), methodName);
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in PlayerLoop.coroutines) if (c.owner == this && c.method == methodName) c.done = true; }
		public void StopAllCoroutines() { foreach (Coroutine c in PlayerLoop.coroutines) if (c.owner == this) c.done = true; }
	}

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				SetParentLocal(value);
				position = p; rotation = r;
				Vector3 ps = parentT == null ? Vector3.one : parentT.lossyScale;
				localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
		}
		internal void SetParentLocal(Transform value)
		{
			if (parentT != null) parentT.children.Remove(this);
			parentT = value;
			if (value != null) value.children.Add(this);
		}
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public Transform Find(string name)
		{
			string[] path = name.Split(new[] { '/' }, 2);
			foreach (Transform c in children)
				if (c.name == path[0]) { Transform t = path.Length == 1 ? c : c.Find(path[1]); if (t != null) return t; }
			return null;
		}

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		/// <summary>
		/// World scale here is the per-axis product of the local scales, ignoring rotation, and
		/// position, TransformPoint, InverseTransformPoint and localToWorldMatrix build on it.
		/// Unity composes full matrices, so under an unevenly scaled parent with a rotated child
		/// these results differ from Unity's. With uniform scales the two agree.
		/// </summary>
		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(position, rotation, lossyScale); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(Vector3 t, Space relativeTo) { position += relativeTo == Space.World ? t : TransformDirection(t); }
		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}
}
