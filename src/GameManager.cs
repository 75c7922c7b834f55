/*
 * Runs one level of a networked session. StartGame plays the start sounds, finds the HUD and
 * builds the level named by indexLevel. It then sets that level's countdown and, on the server,
 * spawns one player per network client at the spawner matching the client's position in the list.
 * Update uses the spawned players in _players on the server to detect that everyone has arrived.
 * GameOver advances indexLevel on a win and hands over to Main.EndLevel, which calls StopGame to
 * unload the level and destroy the players.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class GameManager 
{
	//-------------------------------------------------------------------------
	//  Attributes
	//-------------------------------------------------------------------------

	private float						_levelDuration = 15f;

	private bool						_inGame;

	// Players
	private Dictionary<Guid, Player>	_players 		= new Dictionary<Guid, Player>();
	/// <summary>
	/// Counts down from the level's duration in Update on the server and is passed to the HUD each
	/// frame.
	/// </summary>
	private float						_levelTimer;

	private HUD							_hud;
	public float						GlobalTime;
	public int							indexLevel = 0;
	LevelManager						_lvlMgr;

	//-------------------------------------------------------------------------
	//  Gets Sets
	//-------------------------------------------------------------------------
	public Dictionary<Guid, Player>		Players
	{
		get { return _players; }
		set { _players = value; }
	}

	//-------------------------------------------------------------------------
	//  Public Methods
	//-------------------------------------------------------------------------

	public void 						StartGame()
	{
		Main.Instance().SoundMgr.LobbyAmbiance.Stop();
		Main.Instance().SoundMgr.StartGame.Play();
		Main.Instance().SoundMgr.Music.Play();

		// The HUD and the LevelManager are found or built once and reused by later levels.
		if (_hud == null)
		{
			_hud = (UnityEngine.Object.FindObjectOfType(typeof(HUD)) as HUD);
		}

		if (_lvlMgr == null)
		{
			_lvlMgr		= new LevelManager();
		}

		_inGame 		= true;
	    string nameLevel = Main.Instance().levelNames[indexLevel];
		_lvlMgr.LoadLevel(nameLevel );
		
		// Every entry of Main.levelNames must also be a key in Main.levels, or this lookup throws.
		_levelTimer		= Main.Instance().levels[nameLevel];
		_levelDuration	= _levelTimer;

		_hud.StartGame(_levelDuration);

		// Create the player entities
		if (NetworkManager.Instance.IsServer)
		{
			PlayerSpawner[] players = UnityEngine.Object.FindObjectsOfType(typeof(PlayerSpawner)) as PlayerSpawner[];

			// i follows the client's position in NetPlayers and rises even when no spawner
			// matches, so later clients keep their index; with spawners 0 and 2 only, client 1 is
			// skipped and client 2 still gets spawner 2.
			int i = 0;
			foreach (NetworkClient player in Main.Instance().NetPlayers)
			{
				PlayerSpawner playerSpawner = null;
				foreach (PlayerSpawner p in players)
				{
					if (p.IdPlayer == i)
					{
						playerSpawner = p;
						break;
					}
				}

				if (playerSpawner == null)
				{
					Debug.Log("FAIL");
					i++;
					continue;
				}

				NetworkManager.Instance.ClientAndServerCommand(
				new SpawnPlayerCommand
				{
					Guid = player.IdPlayer,
					Position = playerSpawner.transform.position,
					PlayerIndex = i,
				});
				i++;
			}
		}
	}

	public void							CreatePlayer(Guid owner, Vector3 pos, int playerIdx)
	{
		GameObject playerGo = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Player/Player"));
		playerGo.transform.position = pos;
		
		NetworkStateHelper.InitNetworkStateCmp(playerGo, owner, new NetworkState{Position = pos});
		
		Player player 		= playerGo.GetComponent<Player>();
		// The indexer assignment replaces any earlier player of the same owner.
		_players[owner] 	= player;
		player.Owner 		= owner;
		player.playerIndex  = playerIdx;
		
		Debug.Log("Spawn player: " + owner);
	}

	public void							Update()
	{
		if (NetworkManager.Instance.IsServer)
		{
			GlobalTime = Time.fixedTime;
			NetworkManager.Instance.ClientAndServerCommand(new BroadcastTimeCommand{Time = GlobalTime});
		}
		
		if (_inGame && NetworkManager.Instance.IsServer) // SERVER ONLY : handle endgame
		{
			_levelTimer -= Time.deltaTime;
			
			// With no registered players the loop never runs and victory stays true.
			bool victory = true;
			foreach (Player p in _players.Values)
			{
				if (p.IsArrived == false)
				{
					victory = false;
					break;
				}
			}
			if (victory)
				NetworkManager.Instance.ClientAndServerCommand(new EndGameCommand{Victory = true, indexLooser = -1});
			
			_hud.UpdateHUD(_levelTimer);
		}
	}

	public void GameOver(bool victory, int looser = -1)
	{
	    _inGame = false;
        if (victory)
        {
            // On a win the level index wraps to 0 past the last name; with four names, index 3
            // becomes 0.
            indexLevel++;

            if (indexLevel >= Main.Instance().levelNames.Count)
            {
                indexLevel = 0;
            }
        }

	    // -1 means no loser and makes _winLevel white; otherwise it takes that player's colour
	    // from Const.playerColors.
	    if (looser == -1)
	    {
			_hud._winLevel.renderer.material.color = Color.white;
		}
        else
        {
            _hud._winLevel.renderer.material.color = Const.playerColors[looser];
        }

        Main.Instance().EndLevel(victory);
	}

	public void DestroyPlayer(Guid guid)
	{
		// Only the game object is destroyed; the dictionary entry stays until StopGame clears it.
		foreach(Player p in _players.Values)
		{
			if (p.Owner == guid)
			{
				Main.Instance().SoundMgr.PlayerHit.Play();
				UnityEngine.Object.Destroy(p.gameObject);
			}
		}
	}
	
	public void 						StopGame()
	{
		_lvlMgr.UnloadLevel();
		_hud.EndGame();
		
		foreach(Player p in _players.Values)
		{
			UnityEngine.Object.Destroy(p.gameObject);
		}
		
		_players.Clear();
	}
	
	public int GetLocalPlayerIndex()
	{
		// The == true comparison goes through the Unity object bool conversion, so a player whose
		// object was destroyed counts as missing and 0 is returned.
		if (_players.ContainsKey(Main.Instance().IdPlayer) && _players[Main.Instance().IdPlayer] == true)
			return _players[Main.Instance().IdPlayer].playerIndex;
		return 0;
	}
}
