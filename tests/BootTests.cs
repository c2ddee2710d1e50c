/*
 * Starts the settings manager on an empty save folder, checks the default Settings and Controls
 * files it writes, then checks the switch to the logo level with the manager kept.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void SettingsStartOnAnEmptyFolderWritesDefaultsAndMovesOnToTheLogo()
	{
		Make<SaveLoadSettings>("SettingsManager");
		Host.Step();
		Assert.Equal("0\r\n1\r\n1\r\n1\r\n0", File.ReadAllText(Path.Combine(SaveFolder, "Settings.bfs")));
		Assert.Equal("A\r\nD\r\nF\r\nSpace", File.ReadAllText(Path.Combine(SaveFolder, "Controls.bfs")));
		Host.Run(1.9f);
		Assert.Equal("Boot", Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal("LanviRexLogo", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("SettingsManager"));
		NoScriptErrors();
	}
}
