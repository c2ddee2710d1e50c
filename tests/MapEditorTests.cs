/*
 * Runs the map editor's file list and loader against .map files written into a Builds folder under
 * the test save folder. The constructor builds a labelled button prefab, the finder, the button
 * panel and a four-wide grid at (-2, 3) with stone and wood prefabs, all shared by both tests.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapEditorTests : GameTest
{
	MapEditor editor;
	EditorManager grid;
	GameObject panel;
	string builds;

	public MapEditorTests()
	{
		builds = Path.Combine(SaveFolder, "Builds");
		Directory.CreateDirectory(builds);
		GameObject button = Prefab("Button_Map", typeof(MapLoaderButton));
		GameObject label = new GameObject("Label", typeof(UILabel));
		label.transform.parent = button.transform;
		button.GetComponent<MapLoaderButton>().MyLabel = label;
		editor = Make<MapEditor>("Button_FindMaps");
		editor.ButtonPrefab = button;
		panel = new GameObject("Panel_MapButtons");
		grid = Make<EditorManager>("GridStart");
		grid.transform.position = new Vector3(-2f, 3f, 0f);
		grid.GridWidth = 4;
		grid.Stone = Prefab("Stone");
		grid.Wood = Prefab("Wood");
		Host.Step();
	}

	MapLoaderButton[] Buttons() { return panel.GetComponentsInChildren<MapLoaderButton>(); }

	[Fact]
	public void RefreshListsTheBuildsFolderAndReplacesTheLastList()
	{
		File.WriteAllText(Path.Combine(builds, "Castle.map"), "SSSS");
		File.WriteAllText(Path.Combine(builds, "Hut.map"), "WWWW");
		editor.RefreshMaps();
		MapLoaderButton[] buttons = Buttons();
		Assert.Equal(2, buttons.Length);
		Assert.Equal(new[] { "Castle", "Hut" }, buttons.Select(b => b.MyLabel.GetComponent<UILabel>().text).OrderBy(t => t));
		// One button per file, placed at y 30 and 14, 16 apart.
		Assert.Equal(new[] { 14f, 30f }, buttons.Select(b => b.transform.localPosition.y).OrderBy(y => y));

		File.Delete(Path.Combine(builds, "Hut.map"));
		editor.RefreshMaps();
		// The Step lets the old buttons go, so only Castle's remains, in the first slot at 30.
		Host.Step();
		Assert.Single(Buttons());
		Assert.Equal(30f, Buttons()[0].transform.localPosition.y);
		NoScriptErrors();
	}

	[Fact]
	public void LoadingAMapLaysItOnTheGridAndAMissingFileRefreshesTheList()
	{
		// Rows split on line breaks, S is stone, W is wood and spaces stay empty. Column 3 of row
		// 1 lands at (-2 + 3 × 0.5, 3 − 0.5) = (-0.5, 2.5).
		File.WriteAllText(Path.Combine(builds, "Castle.map"), "SS W\r\nW  S\r\n");
		File.WriteAllText(Path.Combine(builds, "Tower.map"), "S   \r\n");
		editor.RefreshMaps();
		Host.Step();
		MapLoaderButton castle = Buttons()[0].MyMapFile.EndsWith("Castle.map") ? Buttons()[0] : Buttons()[1];
		MapLoaderButton tower = Buttons()[0] == castle ? Buttons()[1] : Buttons()[0];

		castle.LoadMap();
		Assert.Equal("Castle", grid.MapName);
		Assert.Equal(3, Positions("Stone(Clone)").Length);
		Assert.Equal(2, Positions("Wood(Clone)").Length);
		Assert.Contains(new Vector3(-0.5f, 2.5f, 0f), Positions("Stone(Clone)"));

		// Loading another map clears the previous pieces first.
		tower.LoadMap();
		Host.Step();
		Assert.Equal(new[] { new Vector3(-2f, 3f, 0f) }, Positions("Stone(Clone)"));
		Assert.Null(GameObject.Find("Wood(Clone)"));

		// Loading a deleted map refreshes the list instead, dropping its button and leaving the
		// grid as it was.
		File.Delete(castle.MyMapFile);
		castle.LoadMap();
		Host.Step();
		Assert.Single(Buttons());
		Assert.Equal("Tower", grid.MapName);
		NoScriptErrors();
	}

	static Vector3[] Positions(string name)
	{
		return GameObject.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.name == name).Select(g => g.transform.position).ToArray();
	}
}
