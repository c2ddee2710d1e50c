using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine stand-in, the game's statics back at their starting values, and the
/// user folders (ApplicationData, MyDocuments) pointed at a new temporary folder.
/// </summary>
public abstract class GameTest : IDisposable
{
	static readonly Dictionary<FieldInfo, object> initialStatics = new Dictionary<FieldInfo, object>();
	readonly string userFolder;
	static string saveFolderName;

	protected GameTest()
	{
		userFolder = Path.Combine(Path.GetTempPath(), "bf-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(userFolder);
		Environment.SetEnvironmentVariable("HOME", userFolder);
		Directory.CreateDirectory(Path.Combine(userFolder, ".config"));
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(userFolder, ".config"));
		Host.Reset();
		ResetStatics();
		if (saveFolderName == null) saveFolderName = FindSaveFolderName();
		UITooltip.shownText = null;
		Host.Levels("Boot", "LanviRexLogo", "MainMenu", "HomeBase", "Battlefield", "Tutorial", "TutorialBattlefield", "Vault", "SlotMachineGame", "BattlefieldMultiplayer", "Oracle");
	}

	public void Dispose()
	{
		Host.Reset();
		try { Directory.Delete(userFolder, true); } catch (IOException) { }
	}

	/// <summary>The game's save folder under ApplicationData.</summary>
	public static string SaveFolder { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), saveFolderName); } }

	// The save folder's name, once a run: the folder under ApplicationData that holds the Settings.bfs
	// that the game's settings loader writes. The folder goes again, and the level and statics are reset.
	static string FindSaveFolderName()
	{
		new GameObject("SettingsManager").AddComponent<SaveLoadSettings>();
		Host.Step();
		string settings = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Settings.bfs", SearchOption.AllDirectories)[0];
		string folder = Path.GetDirectoryName(settings);
		Directory.Delete(folder, true);
		Host.Reset();
		ResetStatics();
		return Path.GetFileName(folder);
	}

	static void ResetStatics()
	{
		foreach (Type t in typeof(ProfileData).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (f.IsLiteral || f.IsInitOnly) continue;
				object start;
				if (!initialStatics.TryGetValue(f, out start)) { start = f.GetValue(null); initialStatics[f] = start; }
				if (start is Array) f.SetValue(null, ((Array)start).Clone());
				else if (start is IList) f.SetValue(null, Activator.CreateInstance(start.GetType()));
				else f.SetValue(null, start);
			}
	}

	/// <summary>A new object in the level with a component of the given type.</summary>
	protected static T Make<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }
	/// <summary>A new object in the level under a parent.</summary>
	protected static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}
	protected static UILabel Label(string name) { return Make<UILabel>(name); }
	protected static string Text(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }
	/// <summary>A prefab: kept outside the level until Instantiate copies it in.</summary>
	protected static GameObject Prefab(string name, params Type[] components) { return Host.Prefab(new GameObject(name, components)); }
	/// <summary>A mouse click: the button held for one frame, then let go.</summary>
	protected static void Press() { Host.MouseDown(); Host.Step(); Host.MouseUp(); }
	protected static void NoScriptErrors() { Assert.Empty(Host.Exceptions); }
}
