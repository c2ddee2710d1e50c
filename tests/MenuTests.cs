/*
 * Checks the main menu's panels, its play button wording and scene choice, and the fade that ramps
 * tint, listener volume and UI alpha together. Also checks small start-up components: key
 * catching, language choice, listener volume and cursor hiding. Menu and Fader build the objects
 * MenuController and TransitionFade look up by name, while Saves seeds boot and profile data
 * beforehand so the menu reads them when it starts.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	static MenuController Menu()
	{
		Label("Label_Play");
		Make<GUIFunctions>("Button_Play");
		var menu = Make<MenuController>("MenuController");
		// Only the main menu panel starts active. Each field is set by reflection from the panel
		// name.
		foreach (string name in new[] { "Menu", "Settings", "SettingsResolution", "Credits", "MP" })
		{
			var panel = new GameObject(name);
			panel.SetActive(name == "Menu");
			typeof(MenuController).GetField(name).SetValue(menu, panel);
		}
		Host.Step();
		return menu;
	}

	// Which of Menu, Settings, SettingsResolution, Credits and MP are shown.
	static string Shown(MenuController m)
	{
		string shown = "";
		// The digits follow the field order, so 01100 means Settings and SettingsResolution are
		// open and nothing else.
		foreach (GameObject panel in new[] { m.Menu, m.Settings, m.SettingsResolution, m.Credits, m.MP }) shown += panel.activeSelf ? 1 : 0;
		return shown;
	}

	// The fader as a level holds it: under the camera, tinted clear.
	static TransitionFade Fader()
	{
		GameObject go = Child(new GameObject("Camera"), "Transition");
		go.AddComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(0, 0, 0, 0));
		return go.AddComponent<TransitionFade>();
	}

	static float Ui() { return GameObject.Find("UI Root").GetComponent<UIPanel>().alpha; }
	static float Tint(TransitionFade fade) { return fade.renderer.material.GetColor("_TintColor").a; }

	[Fact]
	public void ReturningPlayerIsOfferedContinueAndThePanelsOpenAndClose()
	{
		// An existing profile turns the play label to Continue. Each open shows its panels, and
		// each close returns to the main menu alone.
		Saves.Profile(0);
		var m = Menu();
		Assert.Equal("Continue", Text("Label_Play"));
		foreach (var (open, close, shown) in new (Action, Action, string)[] {
			(m.OpenSettings, m.CloseSettings, "01100"), (m.OpenCredits, m.CloseCredits, "00010"), (m.OpenMP, m.CloseMP, "00001") })
		{
			open();
			Assert.Equal(shown, Shown(m));
			close();
			Assert.Equal("10000", Shown(m));
		}
		NoScriptErrors();
	}

	[Fact]
	public void NewPlayerIsOfferedNewGameAndSentToTheTutorial()
	{
		// Without a saved profile, the play button reads New Game and loads the tutorial through
		// the fader.
		var fade = Fader();
		Menu();
		Assert.Equal("New Game", Text("Label_Play"));
		var play = GameObject.Find("Button_Play").GetComponent<GUIFunctions>();
		Assert.Equal("Tutorial", play.SceneToLoad);
		play.PlayGame();
		Assert.Equal("Tutorial", fade.LevelToLoad);
	}

	[Fact]
	public void PlayGameFadesOutToHomeBaseAndFadesBackIn()
	{
		// The boot volume of 0.3 is what the fade restores. At FadeSpeed 0.25, two seconds take
		// the tint to about half while volume and UI alpha already reach zero.
		Saves.Boot(0.3f);
		Saves.Profile(0);
		TransitionFade fade = null;
		Host.LevelLoader = level =>
		{
			Make<UIPanel>("UI Root");
			if (level != "MainMenu") return;
			fade = Fader();
			fade.AutoFadeIn = fade.LoadLevelAfterFadeout = true;
			fade.FadeSpeed = 0.25f;
			Make<GUIFunctions>("Button_Play");
		};
		Host.LoadLevel("MainMenu");
		Host.Run(4.2f);
		Assert.True(Tint(fade) <= 0);
		Assert.InRange(AudioListener.volume, 0.3f, 0.302f);
		Assert.InRange(Ui(), 1f, 1.02f);
		GameObject.Find("Button_Play").SendMessage("PlayGame");
		Host.Run(2f);
		Assert.InRange(Tint(fade), 0.45f, 0.55f);
		Assert.True(AudioListener.volume <= 0 && Ui() <= 0);
		// Finishing the fade-out loads HomeBase, and the fade back in restores tint, volume and UI
		// alpha.
		Host.Run(2.1f);
		Assert.Equal("HomeBase", Application.loadedLevelName);
		fade.FadeSpeed = 1; // the tint clears in a second, the volume takes three
		Host.Run(4.2f);
		Assert.True(Tint(fade) <= 0);
		Assert.InRange(AudioListener.volume, 0.3f, 0.302f);
		Assert.InRange(Ui(), 1f, 1.02f);
		NoScriptErrors();
	}

	[Fact]
	public void EachLevelChangeNamesItsLevelAndStopsAFadeIn()
	{
		var fade = Fader();
		var button = Make<GUIFunctions>("Button");
		button.ChangesScene = true;
		button.SceneToLoad = "Vault";
		fade.FadeSpeed = 1f;
		var loader = Make<LoadScene>("Loader");
		Host.Step();
		// Every change must clear the battle tallies and restore timeScale to 1.
		ProfileData.GoldDuringBattle = ProfileData.DestructionDuringBattle = 5;
		Time.timeScale = 0;
		foreach (var (change, level) in new (Action, string)[] {
			(() => button.SendMessage("OnClick"), "Vault"), (loader.LoadHomeBase, "HomeBase"),
			(loader.LoadStegoSlots, "SlotMachineGame"), (button.QuitToMenu, "MainMenu") })
		{
			// FadeInNow is set before each change so the assert shows that every path turns it
			// off.
			fade.FadeInNow = true;
			change();
			Assert.Equal((level, false), (fade.LevelToLoad, fade.FadeInNow));
		}
		Assert.Equal((0, 0, 1f), (ProfileData.GoldDuringBattle, ProfileData.DestructionDuringBattle, Time.timeScale));
		// At FadeSpeed 1 the tint reaches full in one second. Load-after-fadeout is not set, so
		// the level stays Boot.
		Host.Run(1f);
		Assert.InRange(Tint(fade), 0.99f, 1.02f);
		Assert.Equal("Boot", Application.loadedLevelName);
		NoScriptErrors();
	}

	[Fact]
	public void KeyCatcherStoresTheLastKeyEventInAimUp()
	{
		Make<KeyCatcher>("KeyCatcher");
		Host.Press(KeyCode.W);
		Host.Step();
		Assert.Equal("W", SaveLoadSettings.AimUp);
		// Pressing E and releasing W in the same frame leaves W stored.
		Host.Press(KeyCode.E);
		Host.Release(KeyCode.W);
		Host.Step();
		Assert.Equal("W", SaveLoadSettings.AimUp);
	}

	[Fact]
	public void LanguagePopupListsTheLanguagesAndSetsTheChosenOne()
	{
		var localization = Make<Localization>("Localization");
		// The null entry is skipped, and the old item is replaced by the language names.
		localization.languages = new[] { new TextAsset { name = "English" }, null, new TextAsset { name = "Deutsch" } };
		localization.currentLanguage = "English";
		var popup = Make<UIPopupList>("Popup_Language");
		popup.items.Add("Old");
		popup.gameObject.AddComponent<LanguageSelection>();
		Host.Step();
		Assert.Equal(new[] { "English", "Deutsch" }, popup.items);
		Assert.Equal("English", popup.value);
		popup.value = "Deutsch";
		Assert.Equal("Deutsch", localization.currentLanguage);
		NoScriptErrors();
	}

	[Fact]
	public void WithoutLanguagesThePopupKeepsItsItems()
	{
		// With no Localization present, the popup's list is left as it was.
		var popup = Make<UIPopupList>("Popup_Language");
		popup.items.Add("Old");
		popup.gameObject.AddComponent<LanguageSelection>();
		Host.Step();
		popup.value = "Old";
		Assert.Equal(new[] { "Old" }, popup.items);
		NoScriptErrors();
	}

	[Fact]
	public void ListenerVolumeAndHiddenCursorApplyOnStart()
	{
		Make<SetListenerVolume>("Listener");
		Host.Step();
		// Without boot settings the volume is 1. Saves.Boot then supplies 0.4, and the cursor is
		// hidden.
		Assert.Equal(1f, AudioListener.volume);
		Saves.Boot(0.4f);
		Screen.showCursor = true;
		Make<SetListenerVolume>("Listener");
		Make<HideCursor>("Cursor");
		Host.Step();
		Assert.Equal((0.4f, false), (AudioListener.volume, Screen.showCursor));
		NoScriptErrors();
	}
}
