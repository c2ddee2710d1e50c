// Stand-in for the Unity engine (renderers, materials, textures, sprites, meshes, text, lights, cameras):
// plain holders of state; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[NonSerialized] internal bool ownMaterial;
		Material materialField;
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public bool isVisible = true;
		public Material sharedMaterial { get { return materialField; } set { materialField = value; ownMaterial = false; } }
		// As in Unity, the first read of material gives this renderer its own copy.
		public Material material
		{
			get
			{
				if (materialField == null) materialField = new Material((Shader)null);
				else if (!ownMaterial) materialField = new Material(materialField);
				ownMaterial = true;
				return materialField;
			}
			set { materialField = value; ownMaterial = true; }
		}
		public Material[] materials { get { return new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Shader shader;
		public int renderQueue = 2000;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; renderQueue = source.renderQueue;
			foreach (var p in source.properties) properties[p.Key] = p.Value;
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return Get("_MainTex_Scale", Vector2.one); } set { properties["_MainTex_Scale"] = value; } }
		T Get<T>(string key, T fallback) { object v; return properties.TryGetValue(key, out v) ? (T)v : fallback; }
		public void SetColor(string n, Color c) { properties[n] = c; }
		public Color GetColor(string n) { return Get(n, Color.white); }
		public void SetFloat(string n, float f) { properties[n] = f; }
		public float GetFloat(string n) { return Get(n, 0f); }
		public void SetTexture(string n, Texture t) { properties[n] = t; }
		public Texture GetTexture(string n) { return Get<Texture>(n, null); }
		public void SetTextureOffset(string n, Vector2 o) { properties[n + "_Offset"] = o; }
		public Vector2 GetTextureOffset(string n) { return Get(n + "_Offset", Vector2.zero); }
		public bool HasProperty(string n) { return properties.ContainsKey(n); }
	}

	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		public int width, height, anisoLevel = 1;
		public float mipMapBias;
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;
	}

	public enum TextureFormat { ARGB32 = 5, RGBA32 = 4 }

	public class Texture2D : Texture
	{
		Color[] pixels, applied;
		public bool mipmapsApplied;
		public Texture2D(int width, int height)
		{
			this.width = width; this.height = height;
			pixels = new Color[width * height];
			applied = (Color[])pixels.Clone();
		}
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		public void SetPixel(int x, int y, Color c) { pixels[y * width + x] = c; }
		public void SetPixels(Color[] colors)
		{
			if (colors.Length != pixels.Length) throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the size of data");
			pixels = (Color[])colors.Clone();
		}
		// What the renderer would show: the pixels as of the last Apply.
		public void Apply() { applied = (Color[])pixels.Clone(); }
		public void Apply(bool updateMipmaps) { Apply(); mipmapsApplied = updateMipmaps; }
		public Color[] appliedPixels { get { return (Color[])applied.Clone(); } }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh, sharedMesh;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public float characterSize = 1f;
		public int fontSize;
	}

	public enum LightType { Spot, Directional, Point }

	public class Light : Behaviour
	{
		public float intensity = 1f, range = 10f;
		public Color color = Color.white;
		public LightType type = LightType.Point;
	}

	// Screen, viewport and world points map straight through.
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) if (go.camera != null) return go.camera;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }
		public float orthographicSize = 5f, fieldOfView = 60f, depth;
		public bool orthographic = true;
		public Color backgroundColor;
		public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
		public Vector3 ViewportToWorldPoint(Vector3 p) { return p; }
		public Vector3 WorldToViewportPoint(Vector3 p) { return p; }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return p; }
	}

	public class WebCamTexture : Texture
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { if (other != null) fontSize = other.fontSize; }
	}

	public static class GUI
	{
		// What was drawn this GUI pass; a click on a button is not simulated.
		public static readonly List<string> drawn = new List<string>();
		public static bool Button(Rect position, string text) { drawn.Add(text); return false; }
		public static bool Button(Rect position, string text, GUIStyle style) { drawn.Add(text); return false; }
		public static void Label(Rect position, string text) { drawn.Add(text); }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
	}

	public enum EventType { MouseDown, MouseUp, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8 }

	public class Event
	{
		public static Event current;
		public EventType type;
		public KeyCode keyCode;
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
		public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp; } }
	}
}
