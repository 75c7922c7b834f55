/*
 * Stand-in for the Unity engine: the legacy networking, over TCP. The server listens on the port and
 * numbers its players from 1 (itself 0); a client is connected to the server alone. An RPC names the
 * network view's object and the method; Server sends it to the server and Others to every peer this
 * one is connected to, and the receiver calls the [RPC] method of that name on its view's object
 * during its next frame. Arguments may be string, int, float, Vector3 and NetworkPlayer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine
{
	public enum NetworkConnectionError
	{
		NoError,
		ConnectionFailed,
		CreateSocketOrThreadFailure
	}

	public enum RPCMode
	{
		Server,
		Others
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class RPC : Attribute
	{
	}

	public struct NetworkPlayer
	{
		int _index;

		internal NetworkPlayer(int index)
		{
			_index = index;
		}

		public override string ToString()
		{
			return _index.ToString();
		}
	}

	public class NetworkView : Component
	{
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			Network.Send(gameObject.name, name, mode, args);
		}
	}

	public static class Network
	{
		class Peer
		{
			public TcpClient client;
			public BinaryWriter writer;
			public NetworkPlayer player;
			public bool closed;
		}

		static TcpListener _listener;
		static Peer _server;
		static List<Peer> _clients = new List<Peer>();
		static int _lastPlayer;

		public static NetworkPlayer player;

		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			try
			{
				_listener = new TcpListener(IPAddress.Any, listenPort);
				_listener.Start(connections);
			}
			catch (SocketException)
			{
				_listener = null;
				return NetworkConnectionError.CreateSocketOrThreadFailure;
			}
			player = new NetworkPlayer(0);
			TcpListener listener = _listener;
			Thread accept = new Thread(() =>
			{
				try
				{
					while (true)
					{
						Peer peer = Open(listener.AcceptTcpClient(), new NetworkPlayer(++_lastPlayer));
						peer.writer.Write(_lastPlayer);
						lock (_clients)
						{
							_clients.Add(peer);
						}
						Engine.Post(() => Engine.SendToAll("OnPlayerConnected", peer.player));
						Receive(peer);
					}
				}
				catch (Exception)
				{
					// The listener was stopped.
				}
			});
			accept.IsBackground = true;
			accept.Start();
			return NetworkConnectionError.NoError;
		}

		// Connects at once, or answers an error when the server can't be reached; OnConnectedToServer
		// follows at the next frame.
		public static NetworkConnectionError Connect(string host, int remotePort)
		{
			TcpClient client = new TcpClient();
			try
			{
				if (!client.ConnectAsync(host, remotePort).Wait(2000))
				{
					client.Dispose();
					return NetworkConnectionError.ConnectionFailed;
				}
				client.ReceiveTimeout = 2000;
				int index = new BinaryReader(client.GetStream()).ReadInt32();
				client.ReceiveTimeout = 0;
				player = new NetworkPlayer(index);
			}
			catch (Exception)
			{
				client.Dispose();
				return NetworkConnectionError.ConnectionFailed;
			}
			_server = Open(client, new NetworkPlayer(0));
			Engine.Post(() => Engine.SendToAll("OnConnectedToServer"));
			Receive(_server);
			return NetworkConnectionError.NoError;
		}

		static Peer Open(TcpClient client, NetworkPlayer player)
		{
			client.NoDelay = true;
			Peer peer = new Peer();
			peer.client = client;
			peer.writer = new BinaryWriter(client.GetStream());
			peer.player = player;
			return peer;
		}

		// Reads the peer's RPCs on a thread of its own and hands each to the next frame.
		static void Receive(Peer peer)
		{
			Thread receive = new Thread(() =>
			{
				try
				{
					BinaryReader reader = new BinaryReader(peer.client.GetStream());
					while (true)
					{
						string view = reader.ReadString();
						string method = reader.ReadString();
						object[] args = new object[reader.ReadInt32()];
						for (int i = 0; i < args.Length; i++)
						{
							args[i] = ReadArg(reader);
						}
						Engine.Post(() => Deliver(view, method, args));
					}
				}
				catch (Exception)
				{
					if (!peer.closed && peer != _server)
					{
						Engine.Post(() =>
						{
							lock (_clients)
							{
								_clients.Remove(peer);
							}
							Engine.SendToAll("OnPlayerDisconnected", peer.player);
						});
					}
				}
			});
			receive.IsBackground = true;
			receive.Start();
		}

		static void Deliver(string view, string method, object[] args)
		{
			foreach (Component component in Engine.Live())
			{
				if (component is NetworkView && component.name == view)
				{
					foreach (Component target in component.gameObject.components.ToArray())
					{
						System.Reflection.MethodInfo rpc = Engine.Find(target.GetType(), method);
						if (rpc != null && rpc.IsDefined(typeof(RPC), true))
						{
							Engine.Call(target, method, args);
						}
					}
					return;
				}
			}
		}

		internal static void Send(string view, string method, RPCMode mode, object[] args)
		{
			List<Peer> peers = new List<Peer>();
			if (_server != null)
			{
				peers.Add(_server);
			}
			else if (mode == RPCMode.Others)
			{
				lock (_clients)
				{
					peers.AddRange(_clients);
				}
			}
			foreach (Peer peer in peers)
			{
				try
				{
					lock (peer)
					{
						peer.writer.Write(view);
						peer.writer.Write(method);
						peer.writer.Write(args.Length);
						foreach (object arg in args)
						{
							WriteArg(peer.writer, arg);
						}
						peer.writer.Flush();
					}
				}
				catch (IOException)
				{
					// The peer has gone; its reader tells the others.
				}
			}
		}

		static void WriteArg(BinaryWriter writer, object arg)
		{
			if (arg is string)
			{
				writer.Write('s');
				writer.Write((string)arg);
			}
			else if (arg is int)
			{
				writer.Write('i');
				writer.Write((int)arg);
			}
			else if (arg is float)
			{
				writer.Write('f');
				writer.Write((float)arg);
			}
			else if (arg is Vector3)
			{
				Vector3 v = (Vector3)arg;
				writer.Write('v');
				writer.Write(v.x);
				writer.Write(v.y);
				writer.Write(v.z);
			}
			else
			{
				writer.Write('p');
				writer.Write(int.Parse(arg.ToString()));
			}
		}

		static object ReadArg(BinaryReader reader)
		{
			switch (reader.ReadChar())
			{
				case 's': return reader.ReadString();
				case 'i': return reader.ReadInt32();
				case 'f': return reader.ReadSingle();
				case 'v': return new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
				default: return new NetworkPlayer(reader.ReadInt32());
			}
		}

		// For the host: closes the server or the connection, as when the program ends.
		internal static void Shutdown()
		{
			List<Peer> peers = new List<Peer>(_clients);
			if (_server != null)
			{
				peers.Add(_server);
			}
			foreach (Peer peer in peers)
			{
				peer.closed = true;
				peer.client.Close();
			}
			if (_listener != null)
			{
				_listener.Stop();
			}
			_listener = null;
			_server = null;
			_clients = new List<Peer>();
			_lastPlayer = 0;
			player = new NetworkPlayer(0);
		}
	}
}
