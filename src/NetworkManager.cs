/*
 * Hosts or joins a Unity legacy-networking session and routes messages between peers. Init either
 * connects to Const.ServerAddress or hosts on Port; a failed attempt sets ConnectionState to
 * Failed, and Update then tries to host. SendMessage packs each argument with its type name into a
 * list of NwArg and sends it through the ReceiveMessage RPC. On the receiving side, HandleMessage
 * calls the named [RPC] method by reflection. Position updates travel separately through SendFast
 * and ReceiveFast to the registered NetworkStateComponent with the matching Guid.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;

public class NetworkManager : MonoBehaviour
{
	public const int Port = 41119;
	public NetworkPlayer Player;
	public ConnectionState ConnectionState;
	public static NetworkManager Instance;
	public List<NetworkStateComponent> NetworkStates = new List<NetworkStateComponent>();

	public bool IsServer
	{
		get { return ConnectionState == ConnectionState.Server; }
	}

	void Awake()
	{
		Instance = this;
		Init();
	}

	void Update()
	{
		UpdateConnection();
	}

	void OnGUI()
	{
		GUILayout.Label("ConnectionState: " + ConnectionState);
	}

	public void Init()
	{
		// Connecting is tried only when networking is enabled and hosting is not forced; otherwise
		// this instance hosts directly.
		if (!Const.ForceServer && Const.UseNetwork)
		{
			ConnectionState = ConnectionState.None;
			ConnectToLocalServer();
		}
		else
		{
			CreateServer();
		}
	}

	void UpdateConnection()
	{
		// Runs every frame, so while hosting keeps failing it is retried each frame.
		if (ConnectionState == ConnectionState.Failed)
		{
			CreateServer();
		}
	}

	bool ConnectToLocalServer()
	{
		Debug.Log("Try to connect to local server");
		// Stays Connecting until OnConnectedToServer or OnFailedToConnect reports the result; a
		// NoError return only means the attempt started.
		ConnectionState = ConnectionState.Connecting;
		NetworkConnectionError status = Network.Connect(Const.ServerAddress, Port);
		if (status == NetworkConnectionError.NoError)
		{
			return true;
		}
		ConnectionState = ConnectionState.Failed;
		Debug.LogError("Can't connect to server: " + status);
		return false;
	}


	private string GetIP() {
		string strHostName = System.Net.Dns.GetHostName();
		
		System.Net.IPHostEntry ipEntry = System.Net.Dns.GetHostEntry (strHostName);
		
		System.Net.IPAddress [] addr = ipEntry.AddressList;
		
		return addr[addr.Length-1].ToString();
		
	}

	
	void OnConnectedToServer()
	{
		ConnectionState = ConnectionState.Connected;
		Player = Network.player;
	}

	void OnFailedToConnect()
	{
		ConnectionState = ConnectionState.Failed;
		Player = Network.player;
	}

	void OnPlayerConnected()
	{
		Debug.Log("OnPlayerConnected");
	}
	void OnPlayerDisconnected()
	{
		Debug.Log("OnPlayerDisconnected");
	}

	void CreateServer()
	{
		Debug.Log("Try to create server");
		// Set before the call so IsServer already holds. InitializeServer accepts up to 4
		// connections on Port without NAT punchthrough.
		ConnectionState = ConnectionState.Server;
		NetworkConnectionError status = Network.InitializeServer(4, Port, false);
		if (status == NetworkConnectionError.NoError)
		{
			return;
		}
		ConnectionState = ConnectionState.Failed;
		Debug.LogError("Can't create server: " + status);
	}
    

	public void SendFast(Guid guid, NetworkState state)
	{
		// Only the position is sent, to every peer but this one.
		networkView.RPC("ReceiveFast", RPCMode.Others, guid.ToString(), state.Position);
	}

	[RPC]
	public void ReceiveFast(string guidString, Vector3 pos)
	{
		NetworkStateComponent nsc = GetNetworkStateComponent(new Guid(guidString));
		if (nsc == null)
		{
			return;
		}

		// Unknown guids are dropped silently, and the rebuilt state carries only Position.
		nsc.UpdateState(new NetworkState { Position = pos });
	}

	/// <summary>
	/// On the client side, RPC's are sent automatically on their own channel
	/// while on the server side, just send to NetworkManager.ReceiveMessage and
	/// it will relay it with its own RPC.
	/// </summary>
	public void SendMessage(string methodName, params object[] args)
	{
		if (args == null)
		{
			// A null args array is sent as no arguments.
			args = new object[0];
		}
		List<NwArg> argsList = new List<NwArg>(args.Length);
		foreach (object arg in args)
		{
			NwArg nwArg = new NwArg();
			// The short type name lets HandleMessage resolve and check the type on the receiving
			// side. A null element throws here.
			nwArg.Type = arg.GetType().Name;
			nwArg.Data = Serialization.ToString(arg);
			argsList.Add(nwArg);
		}
		// A connected client sends only to the server; a host, or any other state, sends to all
		// other peers.
		RPCMode rpcMode = RPCMode.Others;
		if (ConnectionState == ConnectionState.Connected)
		{
			rpcMode = RPCMode.Server;
		}
		networkView.RPC("ReceiveMessage", rpcMode, Network.player, methodName, string.Empty, Serialization.ToString(argsList));
	}

	[RPC]
	public void ReceiveMessage(NetworkPlayer nwPlayer, string methodName, string dataTypeName, string data)
	{
		NetworkMessage nwMsg = new NetworkMessage();
		nwMsg.NwPlayer = nwPlayer;
		nwMsg.MethodName = methodName;
		nwMsg.Data = data;
		HandleMessage(nwMsg);
	}

	public void HandleMessage(NetworkMessage nwMessage)
	{
		// A public method of that name is looked up first, then a non-public instance one.
		MethodInfo mi = GetType().GetMethod(nwMessage.MethodName);
		if (mi == null)
		{
			mi = GetType().GetMethod(nwMessage.MethodName, BindingFlags.NonPublic | BindingFlags.Instance);
		}
		// Only the [RPC] methods take messages from peers
		if (mi != null && !mi.IsDefined(typeof(RPC), true))
		{
			mi = null;
		}
		// Arguments are matched to parameters by position. For example, one NwArg whose type
		// resolves to something assignable to Command fills ReceiveCommand's only parameter. An
		// extra argument, an unresolved type or a mismatch logs an error and invokes nothing.
		List<NwArg> argsList = (List<NwArg>) Serialization.FromString(typeof (List<NwArg>), nwMessage.Data);
		ParameterInfo[] parameters = (mi != null) ? mi.GetParameters() : new ParameterInfo[0];
		List<object> argsData = new List<object>();
		foreach (NwArg nwArg in argsList)
		{
			// Each argument is read only as a type that its parameter takes
			Type argType = Serialization.FindType(nwArg.Type);
			if (argsData.Count >= parameters.Length || argType == null || !parameters[argsData.Count].ParameterType.IsAssignableFrom(argType))
			{
				Debug.LogError(string.Format("HandleMessage: argument of type {0} not taken by method \"{1}\"", nwArg.Type, nwMessage.MethodName));
				return;
			}
			argsData.Add(Serialization.FromString(argType, nwArg.Data));
		}
		// With no accepted method, parameters was empty, so this is reached only for messages with
		// no arguments; others already stopped at the argument check.
		if (mi == null)
		{
			Debug.LogError(string.Format("HandleMessage: method \"{0}\" not found on target of type {1}", nwMessage.MethodName, GetType().Name));
			return;
		}
		mi.Invoke(this, argsData.ToArray());
	}

	// Network state methods
	//------------------------------------------------------------------------------

	public void RegisterNetworkStateComponent(NetworkStateComponent nwCmp)
	{
		Debug.Log("Adding new NetworkStateComponent: " + nwCmp.Guid);
		NetworkStates.Add(nwCmp);
	}

	public NetworkStateComponent GetNetworkStateComponent(Guid guid)
	{
		NetworkStateComponent nsc = NetworkStates.Find(nws => nws.Guid == guid);
		return nsc;
	}

	/// <summary>
	/// Received from the NetworkStateComponent on the server
	/// </summary>
	public void ReceiveState(Guid guid, NetworkState state)
	{
		NetworkStateComponent stateComponent = GetNetworkStateComponent(guid);
		if (stateComponent == null)
		{
			Debug.Log("Can't find state with guid: " + guid);
			return;
		}
		stateComponent.UpdateState(state);
	}

	// Commands
	//------------------------------------------------------------------------------

	/// <summary>
	/// Received from client
	/// </summary>
	[RPC]
	public void ReceiveCommand(Command command)
	{
		// Execute client command on server side
		command.Execute(false);
	}

	public void ClientAndServerCommand(Command command)
	{
		// Only the host may run this. It executes the command locally first, then broadcasts it
		// through the ReceiveCommand RPC.
		if (Instance.ConnectionState != ConnectionState.Server)
		{
			Debug.LogError("Can only execute command on server");
			return;
		}
        
		// Execute immediately on server
		command.Execute(true);
		// And to other clients
		SendMessage("ReceiveCommand", command);
	}

	/// <summary>
	/// Runs only on server
	/// </summary>
	public void ServerCommand(Command command)
	{
		// On a client the command is not run locally; the server runs it with Execute(false) when
		// ReceiveCommand arrives.
		if (IsServer)
		{
			command.Execute(true);
		}
		else
		{
			// If this is executed on the client,
			// send to server
			SendMessage("ReceiveCommand", command);
		}
	}

}
