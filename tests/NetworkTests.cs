/*
 * Runs the example as a server in a child process and joins this process's Game scene to it as a
 * client, checking both outputs. One test calls NetworkManager.HandleMessage directly instead.
 * Join returns once the client has been made player 1. Each test kills the child in a finally
 * block, so the shared port is free for the next test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class NetworkTests
{
	// A server instance as a child process, and this process's scene joined to it as a client.
	static Process Join(StringWriter server)
	{
		Play.Reset();
		// Start waits up to about ten seconds for the server's ready line, and returns even if
		// that line never came.
		Process process = Play.Start(Play.Folder(), server, "Game", "ConnectionState: Server");
		Play.Scene("Game");
		Assert.True(Play.Until(() => Play.Output.Contains("SetPlayer: 1")));
		return process;
	}

	[Fact]
	public void SecondInstanceJoinsTheServersLobby()
	{
		StringWriter server = new StringWriter();
		using (Process process = Join(server))
		{
			try
			{
				Assert.Contains("ConnectionState: Connected", Play.Output);
				Assert.Contains("SetPlayer: 0", Play.Output);
				Assert.True(Play.Until(() => server.ToString().Contains("SetPlayer: 1"), 100));
				Assert.Contains("NEW PLAYER CONNECT", server.ToString());

				// Only the server launches.
				Play.Launch();
				// Pressing Return on the client only logs this error, and the server never starts
				// the level.
				Assert.Contains("Error: Can only execute command on server", Play.Output);
				Assert.DoesNotContain("Play StartGame", server.ToString());
			}
			finally
			{
				// Kill(true) ends the whole process tree, and waiting for the exit frees the port
				// before the next test.
				process.Kill(true);
				process.WaitForExit();
			}
		}
	}

	[Fact]
	public void ClientInputMovesItsPlayerOnTheServer()
	{
		StringWriter server = new StringWriter();
		using (Process process = Join(server))
		{
			try
			{
				// Return on the server's input launches the level, and the empty line releases the
				// key.
				process.StandardInput.WriteLine("Return");
				process.StandardInput.WriteLine("");
				Assert.True(Play.Until(() => Main.Instance().GameMgr.Players.ContainsKey(Main.Instance().IdPlayer) && Play.Find<PlayerGoal>(g => true) != null));
				Assert.Equal(2, Main.Instance().GameMgr.Players.Count);
				Player player = Main.Instance().GameMgr.Players[Main.Instance().IdPlayer];
				Assert.Equal(1, player.playerIndex);

				Engine.Input("RightArrow");
				// 200 frames of 20 ms each give the server about four seconds to move the player
				// past x 6.
				Assert.True(Play.Until(() => player.transform.position.x > 6, 200));
				Assert.Equal(0f, player.rigidbody.velocity.x);
				Assert.True(Main.Instance().GameMgr.GlobalTime > 0);
			}
			finally
			{
				process.Kill(true);
				process.WaitForExit();
			}
		}
	}

	[Fact]
	public void UnknownMessageIsLoggedNotThrown()
	{
		Play.Reset();
		NetworkManager manager = new GameObject().AddComponent<NetworkManager>();
		manager.HandleMessage(new NetworkMessage { MethodName = "NoSuchMethod", Data = Serialization.ToString(new List<NwArg>()) });
		Assert.Contains("Error: HandleMessage: method \"NoSuchMethod\" not found on target of type NetworkManager", Play.Output);
		// Neither a method without [RPC] nor an argument of a type its parameter doesn't take is called
		manager.HandleMessage(new NetworkMessage { MethodName = "OnPlayerConnected", Data = Serialization.ToString(new List<NwArg>()) });
		Assert.Contains("Error: HandleMessage: method \"OnPlayerConnected\" not found on target of type NetworkManager", Play.Output);
		List<NwArg> args = new List<NwArg> { new NwArg { Type = "String", Data = Serialization.ToString("level1") } };
		// ReceiveCommand refuses a String argument; elsewhere it takes a command object.
		manager.HandleMessage(new NetworkMessage { MethodName = "ReceiveCommand", Data = Serialization.ToString(args) });
		Assert.Contains("Error: HandleMessage: argument of type String not taken by method \"ReceiveCommand\"", Play.Output);
	}
}
