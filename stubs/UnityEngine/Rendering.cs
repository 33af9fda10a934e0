// Stand-in of the Unity engine (headless): renderers, Material, Mesh, MeshFilter, Camera, Light, Graphics, RenderSettings, QualitySettings, UnityEngine.Rendering enums. Nothing is drawn; values read back what was set.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
	public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3 }

	public enum DefaultReflectionMode { Skybox = 0, Custom = 1 }
}

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Depth = 3 }

	public enum RenderingPath { UsePlayerSettings = -1, Forward = 1 }

	public enum LightShadows { None = 0 }

	public class Material : Object
	{
		Dictionary<string, object> props = new Dictionary<string, object>();

		public Shader shader { get; set; }

		internal Material() { }
		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			props = new Dictionary<string, object>(source.props);
		}

		T Get<T>(string key, T fallback)
		{
			object v;
			return props.TryGetValue(key, out v) && v is T ? (T)v : fallback;
		}

		public bool HasProperty(string name) { return props.ContainsKey(name) || props.ContainsKey(name + "#offset") || props.ContainsKey(name + "#scale"); }

		// An unset colour reads white, as a blank material's tint.
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string name, Color value) { props[name] = value; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetFloat(string name, float value) { props[name] = value; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public void SetVector(string name, Vector4 value) { props[name] = value; }
		public void SetMatrix(string name, Matrix4x4 value) { props[name] = value; }
		public void SetTexture(string name, Texture value) { props[name] = value; }
		public void SetTextureOffset(string name, Vector2 value) { props[name + "#offset"] = value; }
		public Vector2 GetTextureOffset(string name) { return Get(name + "#offset", Vector2.zero); }
		public void SetTextureScale(string name, Vector2 value) { props[name + "#scale"] = value; }
	}

	public class Renderer : Component
	{
		Material[] m_Materials;
		bool m_Enabled = true;
		// Renderers whose materials are already their own copies (per instance: a copy made by Instantiate starts shared, as in the engine).
		static readonly ConditionalWeakTable<Renderer, object> instanced = new ConditionalWeakTable<Renderer, object>();

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";

		// A blank renderer gets one blank material on first access.
		public Material[] sharedMaterials
		{
			get
			{
				if (m_Materials == null || m_Materials.Length == 0)
					m_Materials = new Material[] { new Material((Shader)null) { name = "Default-Material" } };
				return (Material[])m_Materials.Clone();
			}
			set { m_Materials = value == null ? null : (Material[])value.Clone(); }
		}

		public Material sharedMaterial
		{
			get { return sharedMaterials[0]; }
			set { m_Materials = new Material[] { value }; }
		}

		public Material[] materials
		{
			get
			{
				object o;
				if (!instanced.TryGetValue(this, out o))
				{
					Material[] m = sharedMaterials;
					for (int i = 0; i < m.Length; i++)
						if (m[i] != null) m[i] = new Material(m[i]) { name = m[i].name + " (Instance)" };
					m_Materials = m;
					instanced.AddOrUpdate(this, this);
				}
				return (Material[])m_Materials.Clone();
			}
			set { sharedMaterials = value; instanced.AddOrUpdate(this, this); }
		}

		public Material material
		{
			get { return materials[0]; }
			set { sharedMaterial = value; instanced.AddOrUpdate(this, this); }
		}

		internal virtual Bounds localBounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				Mesh m = f != null ? f.sharedMesh : null;
				return m != null ? m.bounds : new Bounds(Vector3.zero, Vector3.zero);
			}
		}

		public Bounds bounds { get { return WorldBounds(transform, localBounds); } }

		// The world axis-aligned box around a local box.
		internal static Bounds WorldBounds(Transform t, Bounds local)
		{
			Vector3 c = local.center, e = local.extents;
			Bounds b = new Bounds(t.TransformPoint(c - e), Vector3.zero);
			for (int i = 1; i < 8; i++)
				b.Encapsulate(t.TransformPoint(c + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
			return b;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		internal override Bounds localBounds { get { return sharedMesh != null ? sharedMesh.bounds : base.localBounds; } }
	}

	public class SpriteRenderer : Renderer
	{
		/// <summary>
		/// The sprite does not enter bounds here: with no MeshFilter, localBounds is an empty box
		/// at the transform, while Unity's SpriteRenderer bounds cover the sprite.
		/// </summary>
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[2];

		public bool useWorldSpace { get; set; } = true;

		public int positionCount
		{
			get { return m_Positions.Length; }
			set
			{
				Vector3[] p = new Vector3[Mathf.Max(0, value)];
				System.Array.Copy(m_Positions, p, Mathf.Min(p.Length, m_Positions.Length));
				m_Positions = p;
			}
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			Vector3[] p = (Vector3[])m_Positions.Clone();
			p[index] = position;
			m_Positions = p;
		}

		internal override Bounds localBounds
		{
			get
			{
				if (m_Positions.Length == 0) return base.localBounds;
				Bounds b = new Bounds(m_Positions[0], Vector3.zero);
				foreach (Vector3 v in m_Positions) b.Encapsulate(useWorldSpace ? transform.InverseTransformPoint(v) : v);
				return b;
			}
		}
	}

	public class TrailRenderer : Renderer { }

	public class ParticleSystemRenderer : Renderer { }

	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Vector2[] m_Uv = new Vector2[0], m_Uv2 = new Vector2[0];
		Color[] m_Colors = new Color[0];
		List<int[]> m_Sub = new List<int[]> { new int[0] };

		public Bounds bounds { get; set; }

		public Mesh() { }

		internal Mesh Copy()
		{
			Mesh m = new Mesh { m_Vertices = m_Vertices, m_Uv = m_Uv, m_Uv2 = m_Uv2, m_Colors = m_Colors, bounds = bounds };
			m.m_Sub = new List<int[]>(m_Sub);
			m.name = name;
			return m;
		}

		static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

		// Getters return copies, as the engine's do.
		public Vector3[] vertices { get { return Copy(m_Vertices); } set { m_Vertices = Copy(value); } }
		public Vector2[] uv { get { return Copy(m_Uv); } set { m_Uv = Copy(value); } }
		public Vector2[] uv2 { get { return Copy(m_Uv2); } set { m_Uv2 = Copy(value); } }
		public Color[] colors { get { return Copy(m_Colors); } set { m_Colors = Copy(value); } }

		public int subMeshCount
		{
			get { return m_Sub.Count; }
			set
			{
				while (m_Sub.Count < value) m_Sub.Add(new int[0]);
				if (value >= 0 && m_Sub.Count > value) m_Sub.RemoveRange(value, m_Sub.Count - value);
			}
		}

		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] s in m_Sub) all.AddRange(s);
				return all.ToArray();
			}
			// Bounds stay as they were, and indices are not checked against the vertex count,
			// while Unity recalculates the bounds when triangles are assigned and rejects indices
			// past the last vertex.
			set { m_Sub = new List<int[]> { Copy(value) }; }
		}

		public int[] GetTriangles(int submesh) { return Copy(m_Sub[submesh]); }
		public void SetTriangles(List<int> triangles, int submesh) { m_Sub[submesh] = triangles.ToArray(); }

		public void SetUVs(int channel, List<Vector2> uvs)
		{
			if (channel == 0) m_Uv = uvs.ToArray();
			else if (channel == 1) m_Uv2 = uvs.ToArray();
		}

		public void SetColors(List<Color> inColors) { m_Colors = inColors.ToArray(); }

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_Uv = new Vector2[0];
			m_Uv2 = new Vector2[0];
			m_Colors = new Color[0];
			for (int i = 0; i < m_Sub.Count; i++) m_Sub[i] = new int[0];
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
			bounds = b;
		}

		// Nothing reads normals headless.
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;
		static readonly ConditionalWeakTable<MeshFilter, object> instanced = new ConditionalWeakTable<MeshFilter, object>();

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

		// The first read gives this filter its own copy of the shared mesh (an empty one if it has none).
		public Mesh mesh
		{
			get
			{
				object o;
				if (!instanced.TryGetValue(this, out o) || m_Mesh == null)
				{
					m_Mesh = m_Mesh != null ? m_Mesh.Copy() : new Mesh();
					instanced.AddOrUpdate(this, this);
				}
				return m_Mesh;
			}
			set { m_Mesh = value; instanced.AddOrUpdate(this, this); }
		}
	}

	public class Camera : Behaviour
	{
		Matrix4x4? m_Projection;

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public int cullingMask { get; set; } = -1;
		public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
		public RenderTexture targetTexture { get; set; }

		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }

		// Set by the code, or a perspective/orthographic projection from the camera's settings (OpenGL convention).
		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (m_Projection.HasValue) return m_Projection.Value;
				Matrix4x4 m = Matrix4x4.identity;
				float n = nearClipPlane, f = farClipPlane;
				if (orthographic)
				{
					m.m00 = 1f / (orthographicSize * aspect);
					m.m11 = 1f / orthographicSize;
					m.m22 = -2f / (f - n);
					m.m23 = -(f + n) / (f - n);
				}
				else
				{
					float c = 1f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
					m.m00 = c / aspect;
					m.m11 = c;
					m.m22 = -(f + n) / (f - n);
					m.m23 = -2f * f * n / (f - n);
					m.m32 = -1f;
					m.m33 = 0f;
				}
				return m;
			}
			set { m_Projection = value; }
		}

		// The first enabled camera tagged MainCamera, else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (!c.isActiveAndEnabled) continue;
					if (c.CompareTag("MainCamera")) return c;
					// Falls back to the first enabled camera when none is tagged MainCamera, while
					// Unity's Camera.main returns null in that case.
					if (first == null) first = c;
				}
				return first;
			}
		}

		// Half extents of the view at distance 1 (perspective) or absolute (orthographic).
		Vector2 HalfView()
		{
			float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
			return new Vector2(h * aspect, h);
		}

		// x, y in 0..1 across the view; z = distance in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 h = HalfView();
			float d = orthographic ? 1f : p.z;
			if (Mathf.Abs(d) < 1e-6f) d = 1e-6f;
			return new Vector3(0.5f + p.x / (d * h.x) * 0.5f, 0.5f + p.y / (d * h.y) * 0.5f, p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 h = HalfView();
			float d = orthographic ? 1f : position.z;
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * h.x * d, (position.y - 0.5f) * 2f * h.y * d, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z); }

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 o = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.forward : ViewportToWorldPoint(new Vector3(position.x, position.y, 1f)) - transform.position;
			return new Ray(o, dir);
		}

		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public LightShadows shadows { get; set; }
	}

	public static class Graphics
	{
		// Headless: nothing is drawn into textures.
		public static void Blit(Texture source, RenderTexture dest) { }
		/// <summary>
		/// Unity copies source into dest, through the material's shader when one is given, while
		/// here dest keeps what it held and the material and pass are ignored.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
		public static void BlitMultiTap(Texture source, RenderTexture dest, Material mat, params Vector2[] offsets) { }
	}

	public sealed class RenderSettings : Object
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static AmbientMode ambientMode { get; set; }
		public static Color ambientSkyColor { get; set; }
		public static Color ambientEquatorColor { get; set; }
		public static Color ambientGroundColor { get; set; }
		public static Color ambientLight { get { return ambientSkyColor; } set { ambientSkyColor = value; } }
		public static DefaultReflectionMode defaultReflectionMode { get; set; }
		public static Cubemap customReflection { get; set; }
		public static float reflectionIntensity { get; set; } = 1f;
		public static Material skybox { get; set; }
	}

	public sealed class QualitySettings : Object
	{
		static int level = 3;
		static readonly string[] levels = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };

		public static string[] names { get { return (string[])levels.Clone(); } }
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = Mathf.Clamp(index, 0, levels.Length - 1); }
	}
}
