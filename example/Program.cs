// Boots the game as Unity would: the host sets the level list, builds the boot level's objects and runs
// the game loop for about six seconds. A folder given as the argument stands for ApplicationData and MyDocuments.
using System;
using System.IO;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		if (args.Length > 0)
		{
			string folder = Path.GetFullPath(args[0]);
			Directory.CreateDirectory(folder);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
			Environment.SetEnvironmentVariable("HOME", folder);
		}
		Host.Levels("Boot", "LanviRexLogo", "MainMenu", "HomeBase", "Battlefield", "Tutorial", "TutorialBattlefield",
			"Vault", "SlotMachineGame", "BattlefieldMultiplayer", "Oracle");
		new GameObject("SettingsManager").AddComponent<SaveLoadSettings>();
		ProfileData profile = new GameObject("ProfileData").AddComponent<ProfileData>();
		profile.Gift = Host.Prefab(new GameObject("Gift"));
		Host.LevelLoader = level => Debug.Log("Loaded level " + level);
		Host.Run(6f);

		// The save folder: the folder under ApplicationData that holds the game's Settings.bfs.
		foreach (string saves in Directory.GetDirectories(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)))
		{
			if (!File.Exists(Path.Combine(saves, "Settings.bfs"))) continue;
			Console.WriteLine("Save folder: " + saves);
			foreach (string file in Directory.GetFiles(saves)) Console.WriteLine("  " + Path.GetFileName(file));
		}
	}
}
