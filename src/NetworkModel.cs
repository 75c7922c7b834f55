using System;
using UnityEngine;

// GAME
[Serializable]
public class NetworkClient
{
	private Guid _idPlayer;
	private int _numPlayer;
	
	public int NumPlayer
	{
		get { return _numPlayer; }
		set { _numPlayer = value; }
	}
	
	public Guid IdPlayer
	{
		get { return _idPlayer; }
		set { _idPlayer = value; }
	}
}

[Serializable]
public class NetworkMessage
{
	public NetworkPlayer NwPlayer;
	
	public string MethodName;
	public string Data;
}

/* A command is the message serialized, it is somehow the data of the message*/
[Serializable]
public class Command
{
	public virtual void Execute(bool server)
	{ }
}

public enum ConnectionState
{
	None,
	Connecting,
	Connected,
	Failed,
	Server
}

/* One argument of a network message: the simple name of its type and its serialized text */
[Serializable]
public class NwArg
{
	public string Type;
	public string Data;
}
