// Stand-in for the Unity engine (renderers, materials, textures, sprites, meshes, text, lights, cameras, GUI):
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
		/// <summary>
		/// The box is centred on the position and takes the lossy scale as its size, whatever is
		/// drawn, whereas Unity's renderer bounds enclose the mesh or sprite actually rendered.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class Shader : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public int renderQueue = 2000;
		/// <summary>
		/// The shader argument is dropped and the material starts with no properties, so color and
		/// texture reads give their fallbacks; Unity builds the material from this shader.
		/// </summary>
		public Material(Shader shader) { }
		public Material(Material source)
		{
			name = source.name; renderQueue = source.renderQueue;
			foreach (var p in source.properties) properties[p.Key] = p.Value;
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return Get<Texture>("_MainTex", null); } set { properties["_MainTex"] = value; } }
		public Vector2 mainTextureOffset { get { return Get("_MainTex_Offset", Vector2.zero); } set { properties["_MainTex_Offset"] = value; } }
		T Get<T>(string key, T fallback) { object v; return properties.TryGetValue(key, out v) ? (T)v : fallback; }
		public void SetColor(string n, Color c) { properties[n] = c; }
		public Color GetColor(string n) { return Get(n, Color.white); }
		public void SetFloat(string n, float f) { properties[n] = f; }
		public float GetFloat(string n) { return Get(n, 0f); }
	}

	public class Texture : Object
	{
		public float mipMapBias;
	}

	public class Texture2D : Texture
	{
		Color[] pixels, applied;
		public Texture2D(int width, int height)
		{
			pixels = new Color[width * height];
			applied = (Color[])pixels.Clone();
		}
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors)
		{
			if (colors.Length != pixels.Length) throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the size of data");
			pixels = (Color[])colors.Clone();
		}
		// What the renderer would show: the pixels as of the last Apply.
		public void Apply() { applied = (Color[])pixels.Clone(); }
		public Color[] appliedPixels { get { return (Color[])applied.Clone(); } }
	}

	public class Sprite : Object { }

	public class Mesh : Object { }

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
	}

	// Screen, viewport and world points map straight through.
	public class Camera : Behaviour
	{
		public static Camera mainCamera
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) if (go.camera != null) return go.camera;
				return null;
			}
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
		public Vector3 ViewportToWorldPoint(Vector3 p) { return p; }
	}

	// The web cam, a device: a texture that is playing or not.
	public class WebCamTexture : Texture
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class GUIStyle { }

	public static class GUI
	{
		// What was drawn this GUI pass; a click on a button is not simulated.
		public static readonly List<string> drawn = new List<string>();
		public static bool Button(Rect position, string text, GUIStyle style) { drawn.Add(text); return false; }
	}

	public static class Gizmos
	{
		/// <summary>
		/// The body is empty, so no icon is drawn, whereas Unity shows the icon in the Scene view.
		/// </summary>
		public static void DrawIcon(Vector3 center, string name) { }
	}

	public enum EventType { KeyDown = 4, KeyUp = 5, Repaint = 7 }

	public class Event
	{
		public static Event current;
		public EventType type;
		public KeyCode keyCode;
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
	}
}
