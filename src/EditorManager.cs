using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows a saved map on the editor grid: one cell per character in rows of GridWidth, 0.5 apart
/// from this object, with the same letters and block prefabs as BuilderAgent.
/// </summary>
public class EditorManager : MonoBehaviour {
	public int GridWidth;
	public GameObject Stone;
	public GameObject Wood;
	public GameObject Barrel;
	public GameObject Crate;
	public GameObject RocketBlock;
	public GameObject PlagueBlock;
	public GameObject Chandelier;
	public GameObject Chair;
	public GameObject Table;
	public GameObject Archer;
	public GameObject Cross;
	public GameObject Keystone;
	public string MapName;
	private List<GameObject> PlacedBlocks = new List<GameObject>();

	public void LoadMap(string map, string mapName){
		foreach (GameObject block in PlacedBlocks) {
			Destroy(block);
		}
		PlacedBlocks.Clear();
		MapName = mapName;
		for (int i = 0; i < map.Length; i++) {
			GameObject prefab = PrefabFor(map.Substring(i, 1));
			if (prefab != null) {
				Vector3 cell = transform.position + new Vector3((i % GridWidth) * 0.5f, -(i / GridWidth) * 0.5f, 0);
				PlacedBlocks.Add((GameObject)Instantiate(prefab, cell, prefab.transform.rotation));
			}
		}
	}

	GameObject PrefabFor(string letter){
		switch (letter) {
			case "S": return Stone;
			case "W": return Wood;
			case "B": return Barrel;
			case "C": return Crate;
			case "H": return Chandelier;
			case "R": return RocketBlock;
			case "P": return PlagueBlock;
			case "Z": return Chair;
			case "X": return Table;
			case "K": return Keystone;
			case "A": return Archer;
			case "I": return Cross;
		}
		return null;
	}
}
