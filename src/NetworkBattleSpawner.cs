/*
 * Runs a two-player networked match: the client joins, both players adjust and lock bets, the
 * combined pot is shown and each player's bet is taken from their coins, then a build phase
 * starts, and after a round the winner's side is paid and everything resets. Bets travel by RPC.
 * The server stores both bets, and each peer mirrors the other's bet on screen. Readiness is
 * tracked by the server and client checkmarks being active. Any bet change resets readiness on
 * both peers through UnlockBet. The pot is taken from the server's values and pushed to the client
 * before the bet buttons are disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NetworkBattleSpawner : MonoBehaviour {

	public GameObject Cannon;
	public GameObject Cannon_Green;
	private GameObject Mapnametext;
	private GameObject Mapsizetext;
	public List<GameObject> AllBlocks = new List<GameObject>();
	public GameObject ServerCheckmark;
	public GameObject ClientCheckmark;
	public GameObject CannonFireSmoke;
	public GameObject TestBlock;
	public GameObject ScorePanel;
	public GameObject BettingPanel;
	public GameObject WaitingPanel;
	public GameObject DisconnectPanel;
	public bool ServerIsReady;
	public bool ClientIsReady;

	/// <summary>
	/// Bet of the player on this peer, in steps of 5 or 25.
	/// </summary>
	private int myBet;
	public int ServerBet;
	public int ClientBet;
	/// <summary>
	/// Combined pot from ComputePot, set on the server and copied to the client by
	/// UpdateClientWinnings.
	/// </summary>
	private int Winnings;
	public int ServerPoints;
	public int ClientPoints;
	public bool LockPoints;


	void Start () {
		Application.runInBackground = true;
		// GameObject.Find only returns active objects, so every panel is looked up here before any
		// SetActive(false) hides it.
		ScorePanel = GameObject.Find("Panel_Scores");
		WaitingPanel = GameObject.Find("Panel_WaitingForPlayer");
		BettingPanel = GameObject.Find("Panel_Betting");
		DisconnectPanel = GameObject.Find("Panel_Disconnect");
		DisconnectPanel.SetActive(false);
		ScorePanel.SetActive(false);
		ServerCheckmark.SetActive(false);
		ClientCheckmark.SetActive(false);
		if(Network.isServer){
			GameObject.Find("Bet1").GetComponent<UILabel>().text = "Your Bet";
		} else {
			// A joining client tells the server to leave the waiting screen, which in turn opens
			// the betting window on both peers.
			networkView.RPC("HideWaitingPanel", RPCMode.Server);
			WaitingPanel.SetActive(false);
			GameObject.Find("Bet2").GetComponent<UILabel>().text = "Your Bet";
		}
		BettingPanel.SetActive(false);
		Mapsizetext = GameObject.Find("MapSize_Text");
		Mapnametext = GameObject.Find("MapName_Text");
		Mapnametext.GetComponent<UILabel>().text = string.Empty;
		Mapsizetext.GetComponent<UILabel>().text = string.Empty;
	
	}

	public void UpdateScoreTextServer(){
		GameObject.Find("ScoreboardServer").GetComponent<UILabel>().text = ServerPoints + string.Empty;
		GameObject.Find("ScoreboardClient").GetComponent<UILabel>().text = ClientPoints + string.Empty;

	}
	
	public void QuitMP(){
		Network.Disconnect();
		Application.LoadLevel("MainMenu");	
	}
	
	[RPC]
	private void UpdateScoreText(int servpoints, int clipoints){
		GameObject.Find("ScoreboardServer").GetComponent<UILabel>().text = servpoints + string.Empty;
		GameObject.Find("ScoreboardClient").GetComponent<UILabel>().text = clipoints + string.Empty;
		
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.T)){
			if(Network.isServer){
				Network.Instantiate(TestBlock, new Vector3(0f,3f,0f), Quaternion.identity, 1);
			}
		}
	}
	
	void UpdateBet(){
		// The server keeps its own bet locally. A client's bet goes to the server, which then
		// echoes it back to other peers through ShowServerClientBet.
		if(Network.isServer){
			SetServerBet(myBet);
		} else {
			networkView.RPC("SetClientBet", RPCMode.Server, myBet);
		}
		
	}
	
	[RPC]
	private void ClientSetReady(){
		ClientIsReady = true;
		ClientCheckmark.SetActive(true);
		// Readiness is judged from the checkmarks, so the pot is computed only once both sides are
		// active.
		if(ClientCheckmark.activeSelf && ServerCheckmark.activeSelf){
			Winnings = ComputePot();
			if(Network.isServer){
				// Sent before DisableBetButtons so the client's Winnings already holds the pot
				// when its label is built.
				networkView.RPC("UpdateClientWinnings", RPCMode.Others, Winnings);
				
			}	
			networkView.RPC("DisableBetButtons", RPCMode.All);
		}
		
	}
	
	void AwardVictory(){
	
	}
	
	[RPC]
	private void EnableScores(){
		ScorePanel.SetActive(true);
		ScorePanel.GetComponent<UIPanel>().enabled = true;
		
	}
	
	void ServerSetReady(){
		ServerIsReady = true;
		ServerCheckmark.SetActive(true);		
		
		if(ClientCheckmark.activeSelf && ServerCheckmark.activeSelf){
			Winnings = ComputePot();
			if(Network.isServer){
				networkView.RPC("UpdateClientWinnings", RPCMode.Others, Winnings);
				
			}	
			networkView.RPC("DisableBetButtons", RPCMode.All);
		}
	}
	
	[RPC]
	private void UpdateClientWinnings(int amount){
		Winnings = amount;
		
	}
	
	[RPC]
	private void DisableBetButtons(){
		if(Winnings > 0){
			GameObject.Find("Winnings_Text").GetComponent<UILabel>().text = "Playing for " + Winnings + " Gold";
		} else {
		GameObject.Find("Winnings_Text").GetComponent<UILabel>().text = "Playing for fun";
		}
		GameObject.Find("Button_Increase").GetComponent<UIButton>().isEnabled = false;
		GameObject.Find("Button_Decrease").GetComponent<UIButton>().isEnabled = false;
		// Each peer takes its own bet from its coins at the moment bets lock.
		ProfileData.TotalCoins -= myBet;
		BettingPanel.SetActive(false);
	
		// This runs on every peer, so each one starts its own build phase.
		StartCoroutine("StartBuildPhase");
	}
	
	
	IEnumerator StartBuildPhase () {
		yield return new WaitForSeconds(2f);
		Mapnametext.GetComponent<UILabel>().text = "Build Phase";
		// Build phase begins 2 seconds after locking. NetworkEditorManager then fills in the
		// blocks.
		EnableScores();
		GetComponent<NetworkEditorManager>().StartCoroutine("PopulateBlocks");
		Mapsizetext.GetComponent<UILabel>().text = "30 Seconds To Build";
	}
	
	private int ComputePot(){
		// Adding as long avoids int overflow. For example, 25 + 40 gives 65, while two bets of
		// int.MaxValue give a value that is clamped to int.MaxValue.
		long pot = (long)ServerBet + ClientBet;
		return pot > int.MaxValue ? int.MaxValue : (int)pot;
	}
	
	[RPC]
	private void SetClientBet(int amount){
		// Negative amounts from the client are ignored, so neither ClientBet nor the label
		// changes.
		if(amount < 0){
			return;
		}
		GameObject.Find("ClientBet_Text").GetComponent<UILabel>().text = amount + string.Empty;
		ClientBet = amount;
		networkView.RPC("ShowServerClientBet", RPCMode.Others, amount);
	}
	
	void SetServerBet(int amount){
		GameObject.Find("ServerBet_Text").GetComponent<UILabel>().text = amount + string.Empty;
		ServerBet = amount;
		networkView.RPC("ShowClientServerBet", RPCMode.Others, amount);
		
	}
	
	void LockBet(){
		// The server marks itself ready directly. A client asks the server to record its
		// readiness, and ClientSetReady on the server then runs the both-ready check.
		if(Network.isServer){
			ServerCheckmark.SetActive(true);
			GameObject.Find("Button_Lock").GetComponent<UIButton>().isEnabled = false;
			networkView.RPC("LockServerForClient", RPCMode.Others);
			ServerSetReady();
		} else {
			ClientCheckmark.SetActive(true);
			GameObject.Find("Button_Lock").GetComponent<UIButton>().isEnabled = false;
			networkView.RPC("LockClientForServer", RPCMode.Server);
			networkView.RPC("ClientSetReady", RPCMode.Server);
		}
		
		
	}
	
	[RPC]
	private void LockClientForServer(){
		ClientCheckmark.SetActive(true);
		ClientIsReady = true;
		
	}
	
	[RPC]
	private void LockServerForClient(){
		ServerCheckmark.SetActive(true);
		
		
	}
	
	
	void ForceUnlockBet(){
		// Sent to all peers, so any bet change clears both players' lock state and they must lock
		// again.
		networkView.RPC("UnlockBet", RPCMode.All);
	}
	
	[RPC]
	private void UnlockBet(){
		GameObject.Find("Button_Lock").GetComponent<UIButton>().isEnabled = true;
		ServerIsReady = false;
		ClientIsReady = false;
		ServerCheckmark.SetActive(false);
		ClientCheckmark.SetActive(false);
		
	}
	
	void IncreaseBet(){
		if(Input.GetKey(KeyCode.LeftShift)){
			// The bet rises only if coins cover the new total. For example, with 30 coins and a
			// bet of 10, Shift (35) is refused and a plain click gives 15.
			if(ProfileData.TotalCoins >= (myBet + 25)){
				myBet+=25;
				UpdateBet();
				ForceUnlockBet();
			}
		} else {
			if(ProfileData.TotalCoins >= (myBet + 5)){
				myBet+=5;
				UpdateBet();
				ForceUnlockBet();
				
			}	
		}
		
		
	}
	
	void DecreaseBet(){
		if(Input.GetKey(KeyCode.LeftShift)){
			// The bet is clamped at zero. For example, a bet of 10 with Shift becomes -15 and is
			// then set to 0.
			myBet-=25;
			if(myBet < 0){
				myBet = 0;	
			}
			UpdateBet();
			ForceUnlockBet();
		} else {
			myBet-=5;
			if(myBet < 0){
				myBet = 0;		
			}
			UpdateBet();
			ForceUnlockBet();
		}
	}
	
	
	
	[RPC]
	private void ShowClientServerBet(int amount){
		GameObject.Find("ServerBet_Text").GetComponent<UILabel>().text = amount + string.Empty;
		ServerBet = amount;
	}
	
	[RPC]
	private void ShowServerClientBet(int amount){
		GameObject.Find("ClientBet_Text").GetComponent<UILabel>().text = amount + string.Empty;
		ClientBet = amount;
	}
	
	
	void OnPlayerConnected(NetworkPlayer player){
		// Cannons spawn 3 seconds after a player connects.
		Invoke("SpawnServerCannon", 3f);
	

	}
	
	void SpawnServerCannon(){
		if(Network.isServer){
			// The server spawns its cannon on the left at x = -4.5, then asks the other peers to
			// spawn theirs.
			Network.Instantiate(Cannon, new Vector3(-4.5f,0f,0f), Quaternion.Euler(new Vector3(0f,0f,0f)), 0);
			Network.Instantiate(CannonFireSmoke, new Vector3(-4.5f,0f,0f), Quaternion.identity, 0);
		}
		networkView.RPC("SpawnClientCannon", RPCMode.Others);
	}

	[RPC]
	private void SpawnClientCannon(){
		if(!Network.isServer){
			// The client spawns its own green cannon at x = 4.5, turned 180 degrees about Y to
			// face the server's cannon.
			Network.Instantiate(Cannon_Green, new Vector3(4.5f,0f,0f), Quaternion.Euler(new Vector3(0f,180f,0f)), 0);
			
			Network.Instantiate(CannonFireSmoke, new Vector3(4.5f,0f,0f), Quaternion.identity, 0);
		}
	}
	
	void OnPlayerDisconnected(NetworkPlayer player) {
		// Removes the leaving player's networked objects, ends the session and shows only the
		// disconnect panel.
		Network.DestroyPlayerObjects(player);
		Application.runInBackground = false;
		Network.Disconnect();
		BettingPanel.SetActive(false);
		ScorePanel.SetActive(false);
		WaitingPanel.SetActive(false);
		DisconnectPanel.SetActive(true);
		
	}
	
	[RPC]
	private void HideWaitingPanel(){
		WaitingPanel.SetActive(false);
		BettingPanel.SetActive(true);
		// Runs on the server when the client arrives. It resets both bets to zero and clears lock
		// state on every peer.
		networkView.RPC("EnableBetWindow", RPCMode.All);
		networkView.RPC("UnlockBet", RPCMode.All);
		
	}
	
	[RPC]
	private void EnableBetWindow(){
		BettingPanel.SetActive(true);
		GameObject.Find("AvailableGold").GetComponent<UILabel>().text = "Available Gold: " + ProfileData.TotalCoins;
		ClientBet = 0;
		ServerBet = 0;
		
	}
	
	void ReturnToMenu(){
		Application.runInBackground = false;
		Network.Disconnect();
		GameObject.Find("Transition").GetComponent<TransitionFade>().LevelToLoad = "MainMenu";
		GameObject.Find("Transition").GetComponent<TransitionFade>().FadeInNow = false;
		GameObject.Find("Transition").GetComponent<TransitionFade>().FadeOut();
		
	}
	
	
	[RPC]
	private void FinishRound(string winner){	
		if(Network.isServer){
			
			foreach (GameObject block in AllBlocks) {
				// Unity's bool conversion skips entries whose objects have already been destroyed.
				if (block == true){
				Network.RemoveRPCsInGroup(25);
				Network.RemoveRPCsInGroup(26);
				Network.Destroy(block);	
				}
			}
			if(GameObject.Find("OrangeCrystal")){
				Network.Destroy(GameObject.Find("OrangeCrystal"));
			}
			if(GameObject.Find("GreenCrystal")){
				Network.Destroy(GameObject.Find("GreenCrystal"));
			}
		}
		
		// The winnings panel is toggled through UIPanel.enabled rather than SetActive, so the
		// object stays active and GameObject.Find can still locate it in StartAllOverAgain.
		GameObject.Find("Panel_Winnings").GetComponent<UIPanel>().enabled = true;
		if(winner == "orange"){
			GameObject.Find("Winnings_Label").GetComponent<UILabel>().text = "Orange Wins!";	
			if(Network.isServer){
				// Only the server pays out. It credits itself for an orange win and sends the pot
				// to the client for a green win.
				AwardServerCoins(Winnings);
			}
		}
		if(winner == "green"){
			GameObject.Find("Winnings_Label").GetComponent<UILabel>().text = "Green Wins!";	
			if(Network.isServer){
				networkView.RPC("AwardClientCoins", RPCMode.Others, Winnings);
			}
		}
		Invoke("StartAllOverAgain", 5f);
	}
	
	void AwardServerCoins(int amount){
		ProfileData.TotalCoins += amount;
		
	}
	
	[RPC]
	void AwardClientCoins(int amount){
		ProfileData.TotalCoins += amount;	
	}
	
	
	/// <summary>
	/// Runs 5 seconds after FinishRound. It clears the pot, bets and points, re-enables the bet
	/// buttons and the lock, and hides scores so the next betting round can start.
	/// </summary>
	void StartAllOverAgain(){
		
		Mapnametext.GetComponent<UILabel>().text = string.Empty;
		Mapsizetext.GetComponent<UILabel>().text = string.Empty;
		GameObject.Find("Winnings_Text").GetComponent<UILabel>().text = string.Empty;
		myBet = 0;
		ServerBet = 0;
		ClientBet = 0;
		Winnings = 0;
		ServerPoints = 0;
		ClientPoints = 0;
		BettingPanel.SetActive(true);
		GameObject.Find("AvailableGold").GetComponent<UILabel>().text = "Available Gold: " + ProfileData.TotalCoins;
		GameObject.Find("Button_Increase").GetComponent<UIButton>().isEnabled = true;
		GameObject.Find("Button_Decrease").GetComponent<UIButton>().isEnabled = true;
		ForceUnlockBet();
		GameObject.Find("Panel_Winnings").GetComponent<UIPanel>().enabled = false;
		
		GameObject.Find("ServerBet_Text").GetComponent<UILabel>().text = string.Empty + 0;
		GameObject.Find("ClientBet_Text").GetComponent<UILabel>().text = string.Empty + 0;
		LockPoints = false;
		
		GameObject.Find("ScoreboardServer").GetComponent<UILabel>().text = ServerPoints + string.Empty;
		GameObject.Find("ScoreboardClient").GetComponent<UILabel>().text = ClientPoints + string.Empty;
		ScorePanel.SetActive(false);
	}
}
