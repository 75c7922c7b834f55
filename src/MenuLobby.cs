/*
 * Lobby screen. On activation it lays out one grey marker per player slot under the HUD, shows the
 * start button on the server and sends the server a join request. The server numbers each joining
 * client by arrival and broadcasts the full client list. Every peer applies that list by replacing
 * its own and recolouring the slots. Pressing Enter sends the launch-level command to all peers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MenuLobby : MenuModel
{
	public class NewPlayerRequestCommand : Command
	{
		public Guid id;
		
		public override void Execute (bool server)
		{
			Debug.Log ("NEW PLAYER CONNECT");
			Main.Instance().SoundMgr.EnterLobby.Play();
			// Create a new player
			NetworkClient netPlayer = new NetworkClient();
			netPlayer.IdPlayer = id;
			// Numbering by the current count gives the first client 0, the second 1, and so on.
			netPlayer.NumPlayer = Main.Instance().NetPlayers.Count;
			
			// Add it to the service
			Main.Instance().AddNetworkPlayer(netPlayer);
			
			// BroadCast it to every client to update they list
			BroadcastNetworkPlayersCommand cmd = new BroadcastNetworkPlayersCommand();
			cmd.players = Main.Instance().NetPlayers;
			// Send the message to the other et update there local view
			NetworkManager.Instance.ClientAndServerCommand(cmd);
		}
	}
	
	public class BroadcastNetworkPlayersCommand : Command
	{
		public List<NetworkClient> players = new List<NetworkClient>();
		
		public override void Execute(bool server)
		{
			// The list is replaced, then every slot is greyed so clients missing from it lose
			// their colour.
			Main.Instance().NetPlayers = players;
			(MenuManager.Instance().GetLobby() as MenuLobby).Clear();
			Debug.Log(players.Count);
			foreach(NetworkClient np in players)
			{
				Debug.Log("BroadcastNetworkPlayersCommand - SetPlayer: " + np.NumPlayer);
				(MenuManager.Instance().GetLobby() as MenuLobby).SetPlayer(true, np.NumPlayer);
			}
		}
	}

	private bool server 									= false;
	private List<GameObject> _players					= new List<GameObject>();

	public override void Activate()
	{
		base.Activate();
		
		HUD hud 			= UnityEngine.Object.FindObjectOfType(typeof(HUD)) as HUD;

		float orthographicSize = Camera.main.orthographicSize;
		float worldScreenWidth = orthographicSize * Screen.width / Screen.height;

		GameObject playerGO = Resources.Load ("Prefabs/Menus/Player") as GameObject;
		
		// 4 players
		float padding 	= worldScreenWidth / Const.nbPlayerMax;
		// Slots are spaced evenly and centred on the HUD; with a width of 8 and four slots,
		// padding is 2 and the slots sit at -3, -1, 1 and 3 from its x.
		Vector3 startPos 	= new Vector3(hud.transform.position.x - worldScreenWidth / 2f + padding / 2, hud.transform.position.y, hud.transform.position.z);
		
		for (int i = 0; i < Const.nbPlayerMax; i++)
		{
			GameObject player = (GameObject)GameObject.Instantiate(playerGO);
			player.transform.position = new Vector3(startPos.x + i * padding, startPos.y, startPos.z);
			
			player.renderer.material.color = Color.grey;
			
			player.transform.parent	= hud.transform;
			_players.Add(player);
			
		}
		
		// Start button
		if (NetworkManager.Instance.IsServer)
		{
			GameObject go = hud.gameObject.transform.FindChild("StartButton").gameObject;
			if (go)
				go.SetActive(true);
		}
		
		NetworkManager.Instance.ServerCommand(new NewPlayerRequestCommand { id = Main.Instance().IdPlayer });
	}

	public void Clear()
	{
		// Needs at least four slots to exist.
		SetPlayer(false, 0);
		SetPlayer(false, 1);
		SetPlayer(false, 2);
		SetPlayer(false, 3);
	}

	public void SetPlayer(bool active, int numPlayer)
	{
		// numPlayer must be below the number of slots created in Activate.
		GameObject player 	= _players[numPlayer];
		Color color 		= Color.grey;
		
		if (active)
			color 			= Const.playerColors[numPlayer];

		player.renderer.material.color = color;
	}
	
	public override void Deactivate()
	{
		foreach(GameObject p in _players)
		{
			UnityEngine.Object.Destroy(p);
		}
		// Slots are rebuilt on each Activate, so the list is emptied here.
		_players.Clear();

		HUD hud = UnityEngine.Object.FindObjectOfType(typeof(HUD)) as HUD;
		if (hud)
		{
			GameObject go = hud.gameObject.transform.FindChild("StartButton").gameObject;
			if (go)
				go.SetActive(false);
		}
	}
	
	public override void UpdateMenu()
	{
		if (Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter))
		{
			NetworkManager.Instance.ClientAndServerCommand(new LaunchLevelCommand { Level = "level0" });
		}
	}
}
