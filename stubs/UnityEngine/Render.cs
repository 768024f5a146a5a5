// Stand-in for the Unity engine's rendering side (Renderer, Material, Shader, Texture2D, Mesh, MeshFilter, TextMesh, TextAsset,
// Resources, QualitySettings, SystemInfo): written from the game's calls, not Unity's code. Nothing is drawn; what the game reads back is real.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1 }
	public enum SkinQuality { Auto = 0, Bone1 = 1, Bone2 = 2, Bone4 = 4 }
	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

	public class Renderer : Component
	{
		Material shared;
		public bool enabled = true;
		public Material sharedMaterial { get { return shared; } set { shared = value; } }
		// As in Unity: the first read makes this renderer its own copy of the shared material (a default one if it has none).
		public Material material
		{
			get
			{
				if (!shared || shared.owner != this)
				{
					shared = shared ? new Material(shared) { name = shared.name + " (Instance)" } : new Material(Shader.Find("Diffuse"));
					shared.owner = this;
				}
				return shared;
			}
			set { shared = value; }
		}
		internal virtual Mesh drawn { get { var f = (MeshFilter)GetComponent(typeof(MeshFilter)); return f ? f.sharedMesh : null; } }
		// The world box around the drawn mesh's box (a point at the position when nothing is drawn).
		public Bounds bounds
		{
			get
			{
				Mesh m = drawn; Transform t = transform;
				if (!m) return new Bounds(t.position, Vector3.zero);
				Bounds l = m.bounds, b = new Bounds(t.TransformPoint(l.center), Vector3.zero);
				for (int i = 0; i < 8; i++) b.Encapsulate(t.TransformPoint(l.center + Vector3.Scale(l.extents, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i >> 2) * 2 - 1))));
				return b;
			}
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
		public SkinQuality quality;
		public bool updateWhenOffscreen;
		internal override Mesh drawn { get { return sharedMesh; } }
	}

	public sealed class Shader : Object
	{
		static Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		Shader() { }
		// Settable so that the host can stand for a device that lacks a shader model.
		public bool isSupported { get; set; } = true;
		/// <summary>
		/// An unknown name gets a new shader here, never null as in Unity.
		/// </summary>
		public static Shader Find(string name)
		{
			if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		internal Renderer owner;
		Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }
		internal override Object Copy() { var m = (Material)base.Copy(); m.props = new Dictionary<string, object>(props); m.owner = null; return m; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string propertyName, Color color) { props[propertyName] = color; }
		public Color GetColor(string propertyName) { return props.TryGetValue(propertyName, out object v) && v is Color c ? c : Color.white; }
		public void SetTexture(string propertyName, Texture texture) { props[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return props.TryGetValue(propertyName, out object v) ? v as Texture : null; }
	}

	public class Texture : Object
	{
		internal int w, h;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	// Pixels are RGBA bytes, row 0 at the bottom as in Unity.
	public sealed class Texture2D : Texture
	{
		byte[] px, png;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		/// <summary>
		/// The format and mipmap arguments are ignored; the pixels are always four bytes each.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Size(width, height); }
		void Size(int width, int height) { w = Math.Max(0, width); h = Math.Max(0, height); px = new byte[w * h * 4]; png = null; }
		internal override Object Copy() { var t = (Texture2D)base.Copy(); t.px = (byte[])px.Clone(); return t; }
		// Nothing is rendered, so the screen reads as opaque black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = Math.Max(0, destY); y < Math.Min(h, destY + (int)source.height); y++)
				for (int x = Math.Max(0, destX); x < Math.Min(w, destX + (int)source.width); x++)
				{ int i = (y * w + x) * 4; px[i] = px[i + 1] = px[i + 2] = 0; px[i + 3] = 255; }
			png = null;
		}
		/// <summary>
		/// Does nothing here; Unity uploads the changed pixels to the graphics device.
		/// </summary>
		public void Apply() { }
		// Takes a PNG's size from its IHDR header and keeps its bytes (EncodeToPNG gives them back until the pixels change).
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[0] != 137 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G' || Encoding.ASCII.GetString(data, 12, 4) != "IHDR") return false;
			// The pixels are left all zero, unlike Unity, which decodes the image into them.
			Size(data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19], data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23]);
			png = (byte[])data.Clone();
			return true;
		}
		public byte[] EncodeToPNG()
		{
			if (png != null) return (byte[])png.Clone();
			var rows = new MemoryStream();
			using (var z = new ZLibStream(rows, CompressionLevel.Optimal, true))
				for (int y = h - 1; y >= 0; y--) { z.WriteByte(0); z.Write(px, y * w * 4, w * 4); }
			var s = new MemoryStream();
			s.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var head = new byte[13];
			Array.Copy(BigEndian(w), head, 4); Array.Copy(BigEndian(h), 0, head, 4, 4);
			head[8] = 8; head[9] = 6;
			Chunk(s, "IHDR", head); Chunk(s, "IDAT", rows.ToArray()); Chunk(s, "IEND", new byte[0]);
			return s.ToArray();
		}
		static byte[] BigEndian(uint v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
		static byte[] BigEndian(int v) { return BigEndian((uint)v); }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] t = Encoding.ASCII.GetBytes(type);
			s.Write(BigEndian(data.Length)); s.Write(t); s.Write(data);
			s.Write(BigEndian(Crc(Crc(0xFFFFFFFF, t), data) ^ 0xFFFFFFFF));
		}
		static uint Crc(uint c, byte[] data)
		{
			foreach (byte b in data) { c ^= b; for (int k = 0; k < 8; k++) c = (c >> 1) ^ (0xEDB88320 & (0 - (c & 1))); }
			return c;
		}
	}

	public struct BoneWeight
	{
		public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
	}

	// The arrays go in and out as copies, as in Unity.
	public sealed class Mesh : Object
	{
		Vector3[] v = new Vector3[0], n = new Vector3[0];
		Vector4[] tan = new Vector4[0];
		Vector2[] uv0 = new Vector2[0], uv1 = new Vector2[0];
		Color[] col = new Color[0];
		int[] tri = new int[0];
		BoneWeight[] bw = new BoneWeight[0];
		Matrix4x4[] bp = new Matrix4x4[0];
		static T[] Dup<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }
		public Bounds bounds { get; set; }
		public Vector3[] vertices { get { return Dup(v); } set { v = Dup(value); } }
		public Vector3[] normals { get { return Dup(n); } set { n = Dup(value); } }
		public Vector4[] tangents { get { return Dup(tan); } set { tan = Dup(value); } }
		public Vector2[] uv { get { return Dup(uv0); } set { uv0 = Dup(value); } }
		public Vector2[] uv2 { get { return Dup(uv1); } set { uv1 = Dup(value); } }
		public Color[] colors { get { return Dup(col); } set { col = Dup(value); } }
		public BoneWeight[] boneWeights { get { return Dup(bw); } set { bw = Dup(value); } }
		public Matrix4x4[] bindposes { get { return Dup(bp); } set { bp = Dup(value); } }
		// Setting the triangles recalculates the bounds, as in Unity.
		public int[] triangles { get { return Dup(tri); } set { tri = Dup(value); RecalculateBounds(); } }
		public void RecalculateBounds()
		{
			if (v.Length == 0) { bounds = new Bounds(); return; }
			Vector3 lo = v[0], hi = v[0];
			foreach (Vector3 p in v) { lo = Vector3.Min(lo, p); hi = Vector3.Max(hi, p); }
			bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
		}
		// Each vertex gets the area-weighted sum of its triangles' face normals (clockwise front faces), normalized.
		public void RecalculateNormals()
		{
			var r = new Vector3[v.Length];
			for (int i = 0; i + 2 < tri.Length; i += 3)
			{
				Vector3 f = Vector3.Cross(v[tri[i + 1]] - v[tri[i]], v[tri[i + 2]] - v[tri[i]]);
				r[tri[i]] += f; r[tri[i + 1]] += f; r[tri[i + 2]] += f;
			}
			for (int i = 0; i < r.Length; i++) r[i] = r[i].normalized;
			n = r;
		}
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Gives the shared mesh itself, unlike Unity, which first makes this filter its own copy.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public sealed class TextMesh : Component { public string text = ""; }

	public class TextAsset : Object
	{
		string t;
		public TextAsset(string text) { t = text; }
		public string text { get { return t; } }
	}

	public static class Resources
	{
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static string rootDir;
		// The project's root: the first folder holding Game.csproj, up from the program's folder, then up from the current one.
		public static string root
		{
			get { return rootDir ?? (rootDir = Up(AppContext.BaseDirectory) ?? Up(Directory.GetCurrentDirectory())); }
			set { rootDir = value; }
		}
		static string Up(string dir)
		{
			for (; dir != null; dir = Path.GetDirectoryName(dir)) if (File.Exists(Path.Combine(dir, "Game.csproj"))) return dir;
			return null;
		}
		// The host's assets (prefabs, materials...) by path.
		public static void Register(string path, Object asset) { assets[path] = asset; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		// A registered asset, else a TextAsset from Resources/<path>.txt; null when absent or not of the type.
		public static Object Load(string path, Type type)
		{
			string file = root == null ? null : Path.Combine(root, "Resources", path + ".txt");
			if (!assets.TryGetValue(path, out Object found) && file != null && File.Exists(file))
				found = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			return found && type.IsInstanceOfType(found) ? found : null;
		}
	}

	/// <summary>
	/// Does nothing here, unlike Unity, which batches the root's static meshes.
	/// </summary>
	public static class StaticBatchingUtility { public static void Combine(GameObject staticBatchRoot) { } }

	public static class QualitySettings { public static QualityLevel currentLevel = QualityLevel.Fast; }

	// What the game asks of the device, settable by the host; the defaults are a 2012 phone's.
	public static class SystemInfo
	{
		public static string graphicsDeviceVendor = "Imagination Technologies", graphicsDeviceName = "PowerVR SGX 543", graphicsDeviceVersion = "OpenGL ES 2.0";
		public static int graphicsMemorySize = 256;
		public static bool supportsImageEffects = true, supportsRenderTextures = true, supportsShadows = false;
		public static RenderTextureFormat[] renderTextureFormats = { RenderTextureFormat.ARGB32, RenderTextureFormat.Depth };
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return Array.IndexOf(renderTextureFormats, format) >= 0; }
	}
}
