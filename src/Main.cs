/*
 * Singleton MonoBehaviour that drives the game. Awake registers the level order and durations,
 * reads config.xml into Const, creates this player's Guid and opens the IP menu. Update forwards
 * each frame either to the GameManager or to the MenuManager, depending on the current state.
 * LaunchLevel and EndLevel switch that state and bracket a level with the managers' start and stop
 * calls and the matching sounds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Main : MonoBehaviour
{
	// Helper enum to know the state of what is preloaded
	public enum GAME_STATE
	{
		MENU,
		GAME
	}
	private static Main				_instance;

	// Game States
	private GAME_STATE _currentState = GAME_STATE.MENU;
	// Managers
	public MenuManager 				_menuMgr;
	public GameManager				_gameMgr;

	public SoundManager				SoundMgr;
	
	private Guid					_idPlayer; 
	public List<NetworkClient>		_netPlayers = new List<NetworkClient>();

    public bool winGame;
    public Dictionary<string, float> levels = new Dictionary<string, float>();
    public List<string> levelNames = new List<string>();

	//-------------------------------------------------------------------------
	//  Gets/Sets
	//-------------------------------------------------------------------------

	public static Main				Instance()
	{
		return _instance;
	}
	
	public GameManager 				GameMgr
	{
		get{return _gameMgr;}
	}
	
	public Guid 					IdPlayer
	{
		get { return _idPlayer; }
	}
	
	public List<NetworkClient>		NetPlayers
	{
		set { _netPlayers = value; }
		get { return _netPlayers; }
	}
	
	//-------------------------------------------------------------------------
	//  MonoBehaviour
	//-------------------------------------------------------------------------

	// Use this for initialization
	void 							Awake()
	{
		
        // levelNames sets the play order, and each name needs a duration in levels.
        levelNames.Add("level1");
        levelNames.Add("level4");
        levelNames.Add("level0");
        levelNames.Add("level2");
	    levels.Add("level0", 55f);
	    levels.Add("level1", 55f);
	    levels.Add("level2", 55f);
	    levels.Add("level3", 55f);
	    levels.Add("level4", 55f);

		// Instance() returns null until this assignment runs.
		_instance = this;
		

		ReadConfig();

		_idPlayer 		= Guid.NewGuid();
		
		// Instantiate managers
		_menuMgr		= MenuManager.Instance();

		_menuMgr.LaunchMenu(MenuManager.TYPE_MENU.IP);
		_gameMgr		= new GameManager();
	}

	private void ReadConfig()
	{
		string path = Application.dataPath;

		// The config file sits outside the data folder: one folder up, or two on an OS X player.
		path += Application.platform == RuntimePlatform.OSXPlayer ? "/../../" : "/../";

		path += "config.xml";
		
		if (!System.IO.File.Exists(path)) {
			Debug.LogError("Couldn't find the file " + path);
		} else {
			// A missing file leaves the Const defaults; on a read or parse error, values read
			// before the failure are kept.
			try {
				string textFile = System.IO.File.ReadAllText(path);
				XMLInStream xml = new XMLInStream(textFile);
				xml.Content("ForceServer", out Const.ForceServer);
				xml.Content("UseNetwork", out Const.UseNetwork);
				xml.Content("PlayerSpecificGoal", out Const.PlayerSpecificGoal);
				xml.Content("ServerAddress", out Const.ServerAddress);
			} catch (Exception e) {
				Debug.Log("Reading the config file went to hell... ("+e.Message+")");
			}
		}
		
		Debug.Log("Config:" + "\n\t" +
		          "Const.ForceServer:" + Const.ForceServer + "\n\t" +
		          "Const.UseNetwork:" + Const.UseNetwork + "\n\t" +
		          "Const.PlayerSpecificGoal:" + Const.PlayerSpecificGoal + "\n\t" +
		          "Const.ServerAddress:" + Const.ServerAddress);
	}
	
	void 							Start () 
	{
		// SoundMgr is assigned in Start, so it is still null while Awake runs.
		SoundMgr = FindObjectOfType(typeof(SoundManager)) as SoundManager;
		SoundMgr.LobbyAmbiance.Play();
	}
	
	public void 					AddNetworkPlayer(NetworkClient netPlayer)
	{
		_netPlayers.Add(netPlayer);
	}
	
	public void 					LaunchLevel()
	{
		_menuMgr.StopMenu();
		_gameMgr.StartGame();
		_currentState = GAME_STATE.GAME;
	}

    public void EndLevel(bool win)
    {
        // StopGame runs before the HUD result and the END_LEVEL menu, so the level and players are
        // gone when the menu opens.
        _gameMgr.StopGame();
        winGame = win;
        SoundMgr.Music.Stop();
        if (win == true)
        {
            SoundMgr.Victory.Play();
        }
        else
        {
            SoundMgr.GameOver.Play();
        }

        (FindObjectOfType(typeof(HUD)) as HUD).WinGame(win);
        _currentState = GAME_STATE.MENU;
        _menuMgr.LaunchMenu(MenuManager.TYPE_MENU.END_LEVEL);
    }

	void 							Update()
	{
		if (_currentState == GAME_STATE.GAME)
		{
			_gameMgr.Update();
		}
		else
		{
			_menuMgr.UpdateMenu();
		}
	}
}
