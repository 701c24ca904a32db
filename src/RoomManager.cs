/*
 * Runs one multiplayer match in Photon rooms. Start spends stored consumables and connects; the
 * lobby callback joins a random room, or creates one if none is found, and joining spawns the
 * local character and announces the player to everyone through an RPC. Room custom properties
 * carry shared state: "NewPlayer" makes the master client dispatch "OnSetup", "ST" is cleared once
 * the master is alone, and "End" shuts the match down. The end screen coroutine shows scores, pays
 * rewards, fades out and leaves, after which OnLeftRoom returns to the menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class RoomManager : Photon.MonoBehaviour {

	public GameObject standbyCam;
	public GameObject Joystick;
	public GameObject JoinedPanel;
	public GameObject LoadScreen;
	public GameObject PlayerIDPanel;

	public Transform[] SpawnSpots;

	[HideInInspector]
	public bool hasDMG;
	[HideInInspector]
	public bool hasDEF;
	[HideInInspector]
	public bool hasHEALTH;

	UI ui;
	string character;

	/// <summary>
	/// Each of health, defense and damage with a positive stored count is used up by one for this
	/// match and its flag set; counts of zero or less are left untouched.
	/// </summary>
	void Start () {

		character = ZPlayerPrefs.GetString ("Character");
			
		ui = FindObjectOfType<UI> ();
		ui.redScreen.CrossFadeAlpha (0.0f, 0.01f, false);
		ui.UpdateCurrency ();

		//equiping

		int health = SIS.DBManager.GetPlayerData ("health").AsInt;
		int def = SIS.DBManager.GetPlayerData ("defense").AsInt;
		int dmg = SIS.DBManager.GetPlayerData ("dmg").AsInt;

		//health
		if (health > 0){

			SIS.DBManager.SetPlayerData ("health", new SimpleJSON.JSONData (health - 1));
			hasHEALTH = true;

		} 

		//defense
		if (def > 0) {

			SIS.DBManager.SetPlayerData ("defense", new SimpleJSON.JSONData (def - 1));
			hasDEF = true;

		}

		//dmg
		if (dmg > 0) {

			SIS.DBManager.SetPlayerData ("dmg", new SimpleJSON.JSONData (dmg - 1));
			hasDMG = true;

		}


		ui.PWR ();

		// Connecting only after equipping means the flags are set before any spawn.
		PhotonNetwork.ConnectUsingSettings (Properties.Version);

	}

	void OnJoinedLobby(){
		PhotonNetwork.JoinRandomRoom ();
	}

	void OnPhotonRandomJoinFailed(){
		PhotonNetwork.CreateRoom (null);
	}

	void OnJoinedRoom(){

		SpawnCharacters (1);

		photonView.RPC ("ShowNewPlayer", PhotonTargets.All, PhotonNetwork.playerName);

	}


	/// <summary>
	/// With t == 1 the player's special counters, kills and deaths are reset and the room is told a
	/// new player arrived; any other t respawns without touching scores.
	/// </summary>
	public void SpawnCharacters(int t){

		standbyCam.SetActive (false);
		Joystick.SetActive (true);
		ui.RegularScreen.SetActive (true);

		if (t == 1) {
			PhotonNetwork.player.SetCustomProperties (new ExitGames.Client.Photon.Hashtable { { "SlenderSpecial", 0 }, { "ShadowSpecial", 0 }, { "SonicSpecial", 0 } });
		}

		// Random.Range with ints excludes the upper bound, so every index of SpawnSpots can be
		// picked.
		Transform loc = SpawnSpots [Random.Range (0, SpawnSpots.Length)];
		GameObject spawned = PhotonNetwork.Instantiate (character, loc.position, loc.rotation, 0);
		Player player = spawned.GetComponent<Player>();
		player.enabled = true;

		//equip 
		player.EquipItem (character);
		spawned.name = character;

		if (t == 1) {

			//for the very very (FIRST) player that spawns player ONLY, another variable to keep track of kills
			ExitGames.Client.Photon.Hashtable cp = new ExitGames.Client.Photon.Hashtable { { "Kills", 0 }, { "Deaths", 0 } };
			PhotonNetwork.player.SetCustomProperties (cp);

			//Setup for mastercliet ONLY when they send a message saying a new player just joined
			ExitGames.Client.Photon.Hashtable setup = new ExitGames.Client.Photon.Hashtable { { "NewPlayer", 1 } };
			PhotonNetwork.room.SetCustomProperties (setup);

		}


	}

	void EndGame(){
		if (PhotonNetwork.isMasterClient) {

			ExitGames.Client.Photon.Hashtable cp = new ExitGames.Client.Photon.Hashtable { { "End", 1 } };

			PhotonNetwork.room.SetCustomProperties (cp);
		
		}
	}
	/// <summary>
	/// Photon passes only the changed keys, so each branch reacts to the property set in that
	/// update.
	/// </summary>
	public void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable props){

		if (props.ContainsKey ("NewPlayer") && PhotonNetwork.isMasterClient) {

			if (!PhotonNetwork.room.customProperties.ContainsKey("ST")) {

				// SendMessage runs OnSetup on the components of this GameObject.
				SendMessage ("OnSetup");
			
			}

			if (PhotonNetwork.room.playerCount == 2) {

				SendMessage ("OnSetup");

			}
		}

		if (props.ContainsKey ("End")) {

			if (Joystick.activeInHierarchy) {
				Joystick.SetActive (false);
			}

			if (ui.RegularScreen.activeInHierarchy) {
				ui.RegularScreen.SetActive (false);
			}
				
			ui.UpdateCurrency ();

			// The player's own object hands the end on; while it waits to respawn there is none.
			if (ui.player == null) {
				standbyCam.SetActive (true);
				ui.EndScreen.SetActive (true);
				StartCoroutine (End ());
			}

		} 

	}

	IEnumerator End(){

		// Read before building the table so the reward uses the local player's own score.
		int KillsForLocalPlayer = (int)PhotonNetwork.player.customProperties ["Kills"];

		//creates a table of all of the the players that existed in the room when the timer ended
		foreach (PhotonPlayer p in PhotonNetwork.playerList) {
		
			GameObject SpawnedPanel = Instantiate (PlayerIDPanel, Vector3.zero, Quaternion.identity);
			Text playerID = SpawnedPanel.transform.FindChild ("Id").GetComponent<Text> ();
			SpawnedPanel.transform.SetParent (ui.NamePanel);
			SpawnedPanel.transform.localScale = Vector3.one;
			SpawnedPanel.GetComponent<RectTransform>().localRotation = Quaternion.identity;
			SpawnedPanel.GetComponent<RectTransform>().localPosition = Vector3.zero;

			playerID.text = p.name;
			SpawnedPanel.transform.FindChild ("Kill").GetComponent<Text> ().text = p.customProperties ["Kills"].ToString();

		}

		//reward section

		if (KillsForLocalPlayer == 0) {
			ui.Reward.SetActive (false);

		} else if (KillsForLocalPlayer > 0 && KillsForLocalPlayer < 10) {
			SIS.DBManager.IncreaseFunds ("Spirits", 1);
			ui.Reward.SetActive (true);

		} else if (KillsForLocalPlayer >= 10 && KillsForLocalPlayer < 20) {

			SIS.DBManager.IncreaseFunds ("Spirits", 2);
			ui.Reward.SetActive (true);

		} else if (KillsForLocalPlayer >= 20) {

			SIS.DBManager.IncreaseFunds ("Spirits", 3);
			ui.Reward.SetActive (true);

		}

		Experience.Instance.GainXP (KillsForLocalPlayer);

		// After six seconds of results, the one second fade to black gets 1.1 seconds to finish
		// before the room is left.
		yield return new WaitForSeconds (6.0f);
		ui.blk.CrossFadeAlpha (1.0f, 1.0f, false);
		yield return new WaitForSeconds (1.1f);
		PhotonNetwork.LeaveRoom ();
	}

	public void OnMasterClientSwitched(PhotonPlayer newMasterClient){

		SendMessage ("OnSetup");
		print ("master swithced");

	}

	void Update(){

		//remove string if player has left when there were just 2 players in both scenarios 

		//1. if master client left, and string exists
		//2. if master client stayed, but the other player left and string existed

		if ((PhotonNetwork.isMasterClient && PhotonNetwork.playerList.Length == 1 && PhotonNetwork.room.customProperties.ContainsKey ("ST"))) {

			PhotonNetwork.room.SetCustomProperties (new ExitGames.Client.Photon.Hashtable { { "ST", null } });

		}

	}

	[PunRPC]
	void ShowNewPlayer(string playerName){

		// Turning the panel off first restarts it when a second join arrives while it is still
		// shown.
		JoinedPanel.SetActive (false);
		JoinedPanel.SetActive (true);
		ui.NewPlayerText.text = playerName;
		StartCoroutine (HideJoinedPanel ());

	}

	IEnumerator HideJoinedPanel(){
		yield return new WaitForSeconds (6.0f);
		JoinedPanel.SetActive (false);
	}

	public void Leave(){

		LoadScreen.SetActive (true);
		PhotonNetwork.LeaveRoom ();

	}

	/// <summary>
	/// Runs after LeaveRoom from either Leave or End, loading the menu scene before disconnecting.
	/// </summary>
	void OnLeftRoom(){

		AdColony.AdOptions ao = new AdColony.AdOptions ();
		ao.ShowPostPopup = false;
		ao.ShowPrePopup = false;
		AdColony.Ads.RequestInterstitialAd ("YOUR_ADCOLONY_ZONE_ID", ao);
		UnityEngine.SceneManagement.SceneManager.LoadScene ("MultiMenu");
		PhotonNetwork.Disconnect ();


	}

}
