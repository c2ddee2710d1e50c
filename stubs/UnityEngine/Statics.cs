// Stand-in for the Unity engine (Time, Input, Application, Screen, QualitySettings, Cursor, AudioListener, Debug, Resources):
// the engine's global state, kept in fields that the host sets and the game reads.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime;
		public static float timeScale = 1f, fixedDeltaTime = 0.02f;
		public static int frameCount;
	}

	public enum KeyCode
	{
		None = 0, Tab = 9, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetKey(string name) { return held.Contains(Parse(name)); }
		public static bool GetKeyUp(string name) { return up.Contains(Parse(name)); }
		public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
		// Unity's key names: "a", "1", "space", "left shift", "up" ...
		static KeyCode Parse(string name)
		{
			string n = name.Trim().ToLowerInvariant();
			if (n.Length == 1 && char.IsDigit(n[0])) return KeyCode.Alpha0 + (n[0] - '0');
			if (n == "up" || n == "down" || n == "left" || n == "right") n += "arrow";
			KeyCode k;
			if (Enum.TryParse(n.Replace(" ", ""), true, out k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}
	}

	public static class Application
	{
		internal static List<string> levels = new List<string>();
		internal static string pendingLevel;
		public static int loadedLevel;
		public static string loadedLevelName = "";
		public static bool runInBackground;
		// Nothing leaves the machine: an address or a quit is only recorded.
		public static readonly List<string> openedUrls = new List<string>();
		public static bool quitRequested;

		public static void LoadLevel(string name)
		{
			if (!levels.Contains(name)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it is not in the level list"); return; }
			pendingLevel = name;
		}
		public static void OpenURL(string url) { openedUrls.Add(url); }
		public static void Quit() { quitRequested = true; }
	}

	// The display stand-in: a short list of resolutions and the mode last asked for.
	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static bool fullScreen, showCursor = true;
		public static Resolution[] resolutions = new[]
		{
			new Resolution { width = 1024, height = 768, refreshRate = 60 },
			new Resolution { width = 1280, height = 720, refreshRate = 60 },
			new Resolution { width = 1920, height = 1080, refreshRate = 60 },
		};
		/// <summary>
		/// The preferred refresh rate is ignored, while Unity passes it on to the display when it
		/// switches mode.
		/// </summary>
		public static void SetResolution(int w, int h, bool full, int preferredRefreshRate) { width = w; height = h; fullScreen = full; }
	}

	public enum AnisotropicFiltering { Disable, Enable, ForceEnable }

	public static class QualitySettings
	{
		public static int antiAliasing, vSyncCount = 1;
		public static AnisotropicFiltering anisotropicFiltering = AnisotropicFiltering.Enable;
	}

	public enum CursorMode { Auto, ForceSoftware }

	public static class Cursor
	{
		public static Texture2D texture;
		/// <summary>
		/// Hotspot and mode are ignored and only the texture is kept, whereas Unity uses the
		/// hotspot as the click point and the mode to choose a hardware or software cursor.
		/// </summary>
		public static void SetCursor(Texture2D t, Vector2 hotspot, CursorMode mode) { texture = t; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		internal static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public class TextAsset : Object
	{
		public string text = "";
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
	}

	// Assets registered by the host; anything else is the missing art: a blank texture kept per path.
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static T Load<T>(string path) where T : Object
		{
			Object o;
			if (assets.TryGetValue(path, out o) && o is T) return (T)o;
			// A missing path of any other type gives null, but a missing Texture2D gets a blank
			// 4x4 texture here, where Unity's Load would return null.
			if (typeof(T) != typeof(Texture2D)) return null;
			var t = new Texture2D(4, 4) { name = path };
			assets[path] = t;
			return (T)(Object)t;
		}
	}
}
