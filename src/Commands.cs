/*
 * Each class is a serializable command whose public fields carry its data and whose Execute
 * applies that data through Main.Instance(), mostly to GameMgr. The commands set a player's input,
 * create or destroy a player, launch the level, end the game, or set the shared clock. None of the
 * Execute bodies read the server flag, so each one acts the same on either side.
 */
using UnityEngine;
using System;

[Serializable]
public class UpdateInputCommand : Command
{
	public Guid PlayerId;
	public PlayerInput Input;
	
	public override void Execute(bool server)
	{
		if (Main.Instance().GameMgr.Players.ContainsKey(PlayerId))
			Main.Instance().GameMgr.Players[PlayerId].PlayerInput = Input;
	}
}

[Serializable]
public class SpawnPlayerCommand : Command
{
	public Guid Guid;
	public Vector3 Position;
	public int PlayerIndex;
	
	public override void Execute(bool server)
	{
		Main.Instance().GameMgr.CreatePlayer(Guid, Position, PlayerIndex);
	}	
}

[Serializable]
public class DestroyPlayerCommand : Command {
	public Guid Guid;
	
	public override void Execute(bool server)
	{
		Main.Instance().GameMgr.DestroyPlayer(Guid);
	}
}

[Serializable]
public class LaunchLevelCommand : Command
{
	public string Level;

	public override void Execute (bool server)
	{
		Main.Instance ().LaunchLevel ();
	}
}

[Serializable]
public class EndGameCommand : Command {
    public bool Victory;
    public int indexLooser;
    public override void Execute(bool server)
    {
        Main.Instance().GameMgr.GameOver(Victory, indexLooser);
    }
}

[Serializable]
public class BroadcastTimeCommand : Command {
    public float Time;
	
	public override void Execute (bool server)
	{
        // Overwrites GlobalTime instead of adding to it, so the last command received decides the
        // clock.
        Main.Instance().GameMgr.GlobalTime = Time;
	}
}
