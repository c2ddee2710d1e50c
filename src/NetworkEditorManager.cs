using UnityEngine;
using System.Collections;

/// <summary>
/// Lays out both walls of a network battle on the server: group 25 on the server's (left) side,
/// which the client scores on, and group 26 on the client's (right) side. Every block goes into
/// NetworkBattleSpawner.AllBlocks so that FinishRound can remove it.
/// </summary>
public class NetworkEditorManager : MonoBehaviour {
	public GameObject Block;
	public int WallColumns = 3;
	public int WallRows = 6;

	IEnumerator PopulateBlocks(){
		if (!Network.isServer) {
			yield break;
		}
		NetworkBattleSpawner spawner = GetComponent<NetworkBattleSpawner>();
		for (int row = 0; row < WallRows; row++) {
			for (int column = 0; column < WallColumns; column++) {
				Vector3 offset = new Vector3(2f + column * 0.5f, 0.25f + row * 0.5f, 0);
				spawner.AllBlocks.Add((GameObject)Network.Instantiate(Block, new Vector3(-offset.x, offset.y, 0), Quaternion.identity, 25));
				spawner.AllBlocks.Add((GameObject)Network.Instantiate(Block, offset, Quaternion.identity, 26));
			}
			yield return null;
		}
	}
}
