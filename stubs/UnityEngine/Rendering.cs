// Stand-in for the Unity 3 engine: textures, materials, renderers, meshes and cameras (which project points but draw
// nothing), asset bundles (blank placeholder assets named as asked), Gizmos and LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Gives placeholder engine objects that keep the values set on them, with cameras that map
	/// points through a simple pinhole projection and draw nothing.
	/// </summary>
	public class Texture : Object
	{
		public virtual int width { get { return 64; } }
		public virtual int height { get { return 64; } }
	}
	// A blank placeholder: the art is not in this repository.
	public class Texture2D : Texture
	{
		int m_W = 64, m_H = 64;
		public Texture2D(int width, int height) { m_W = width; m_H = height; }
		public Texture2D(string name) { this.name = name; }
		public Texture2D(string name, int width, int height) { this.name = name; m_W = width; m_H = height; }
		public override int width { get { return m_W; } }
		public override int height { get { return m_H; } }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Always returns a new shader under the asked name, unlike Unity, which returns null for a
		/// shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		public Shader shader;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale;
			foreach (KeyValuePair<string, Color> p in source.m_Colors) m_Colors[p.Key] = p.Value;
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string property) { Color c; return m_Colors.TryGetValue(property, out c) ? c : Color.white; }
		public void SetColor(string property, Color c) { m_Colors[property] = c; }
		protected internal override Object CloneObject() { return new Material(this); }
	}

	public class Mesh : Object { }
	public class MeshFilter : Component { public Mesh mesh = new Mesh(); }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		Material m_Instance;
		// Unity gives each renderer its own copy of the material on first use.
		public Material material
		{
			get
			{
				if (m_Instance == null) { m_Instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null); sharedMaterial = m_Instance; }
				return m_Instance;
			}
			set { m_Instance = value; sharedMaterial = value; }
		}
		/// <summary>
		/// Holds only one material, unlike Unity, which returns and sets every material on the
		/// renderer.
		/// </summary>
		public Material[] materials { get { return new Material[] { material }; } set { if (value.Length > 0) material = value[0]; } }
		internal override void AfterClone(Dictionary<Object, Object> map) { m_Instance = null; }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public Color backgroundColor;
		public Rect rect = new Rect(0, 0, 1, 1);

		// The first enabled camera tagged MainCamera.
		static readonly List<Camera> s_Cameras = new List<Camera>();
		internal override void EngineAdded() { s_Cameras.Add(this); }
		internal override void OnDestroyInternal() { s_Cameras.Remove(this); }
		public static Camera main
		{
			get
			{
				foreach (Camera c in s_Cameras)
					if (c.enabled && c.gameObject.active && !c.gameObject.m_IsAsset && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		float Aspect { get { return (rect.width * Screen.width) / Math.Max(1f, rect.height * Screen.height); } }
		float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
			float nx = l.x / (z * TanHalf * Aspect), ny = l.y / (z * TanHalf);
			float w = rect.width * Screen.width, h = rect.height * Screen.height;
			return new Vector3(rect.x * Screen.width + (nx * 0.5f + 0.5f) * w, rect.y * Screen.height + (ny * 0.5f + 0.5f) * h, l.z);
		}
		Vector3 Direction(Vector3 s)
		{
			float w = rect.width * Screen.width, h = rect.height * Screen.height;
			float nx = ((s.x - rect.x * Screen.width) / w - 0.5f) * 2f, ny = ((s.y - rect.y * Screen.height) / h - 0.5f) * 2f;
			return new Vector3(nx * TanHalf * Aspect, ny * TanHalf, 1f);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return transform.position + transform.rotation * (Direction(s) * s.z); }
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(transform.position, transform.rotation * Direction(s)); }
	}

	public class AssetBundle : Object
	{
		public AssetBundle(string path) { this.name = path; }
		// A blank asset of the asked type, named as asked after the bundle's file (e.g. "TitleScreen1/Title").
		public Object Load(string name, Type type)
		{
			name = System.IO.Path.GetFileNameWithoutExtension(this.name) + "/" + name;
			Object o;
			if (type == typeof(AudioClip)) o = new AudioClip(name, 1f);
			else if (typeof(Texture).IsAssignableFrom(type)) o = new Texture2D(name);
			else if (type == typeof(GameObject)) { o = Host.Prefab(new GameObject(name)); }
			else o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class LayerMask
	{
		static readonly List<string> s_Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water" };
		/// <summary>
		/// An unknown name is added as a new layer and its new index returned, unlike Unity, which
		/// returns -1.
		/// </summary>
		public static int NameToLayer(string name)
		{
			int i = s_Layers.IndexOf(name);
			if (i < 0) { s_Layers.Add(name); i = s_Layers.Count - 1; }
			return i;
		}
	}
}
