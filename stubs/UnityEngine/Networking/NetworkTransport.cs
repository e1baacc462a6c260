// Stand-in for UNET's transport layer (NetworkTransport): on this machine only. The host listens by TCP on
// Address:networkPort, clients connect to networkAddress:networkPort; messages are length-prefixed frames read by a
// background thread per connection and applied on the main thread (Engine.Post) in order. Discovery sends
// broadcastData by UDP to Address:broadcastPort every broadcastInterval ms; listeners bind that port (SO_REUSEADDR).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UnityEngine.Networking
{
	public static class NetworkTransport
	{
		/// <summary>The address every socket uses: the host listens on it and discovery sends to it.</summary>
		public static string Address = "127.0.0.1";

		const byte Spawn = 1, Unspawn = 2, Command = 3, Rpc = 4;

		// A TCP connection: the server's link to one remote client, or a client's link to the server.
		class Link
		{
			public TcpClient tcp;
			public NetworkStream stream;
			public NetworkConnection conn;
			public bool open = true;
		}

		// Discovery sockets: a sender timer for a server, a bound socket for a listener.
		class Beacon
		{
			public UdpClient udp;
			public Timer timer;
		}

		static NetworkManager manager;
		static TcpListener listener;
		static readonly List<Link> links = new List<Link>();
		static Link toServer;
		static NetworkConnection localConn;
		static readonly Dictionary<uint, GameObject> objects = new Dictionary<uint, GameObject>();
		static uint nextNetId = 1;
		static int nextConnId = 1;
		static readonly Dictionary<NetworkDiscovery, Beacon> beacons = new Dictionary<NetworkDiscovery, Beacon>(ReferenceEqualityComparer.Instance);

		static bool Hosting => listener != null;

		// ---- server (host) ----
		internal static bool StartServer(NetworkManager m)
		{
			CloseAll();
			var l = new TcpListener(IPAddress.Parse(Address), m.networkPort);
			try { l.Start(); }
			catch (SocketException e)
			{
				Debug.LogError("StartServer listen failed on " + Address + ":" + m.networkPort + ": " + e.Message);
				return false;
			}
			manager = m;
			listener = l;
			var thread = new Thread(() => Accept(l)) { IsBackground = true };
			thread.Start();
			// The host's local client joins as connection 0 on the next frame.
			var conn = localConn = new NetworkConnection { connectionId = 0, address = "localClient" };
			Engine.Post(() => { if (localConn == conn) AddPlayer(conn, null); });
			return true;
		}

		static void Accept(TcpListener l)
		{
			while (true)
			{
				TcpClient tcp;
				try { tcp = l.AcceptTcpClient(); }
				catch (Exception) { return; } // listener stopped
				Engine.Post(() => Connected(l, tcp));
			}
		}

		static void Connected(TcpListener l, TcpClient tcp)
		{
			if (listener != l || links.Count >= manager.maxConnections) { tcp.Close(); return; }
			tcp.NoDelay = true;
			var link = new Link { tcp = tcp, stream = tcp.GetStream() };
			link.conn = new NetworkConnection { connectionId = nextConnId++, address = ((IPEndPoint)tcp.Client.RemoteEndPoint).Address.ToString() };
			links.Add(link);
			StartReader(link);
			// The new client first gets the players already there, then its own.
			foreach (var id in objects.Keys) Send(link, SpawnMessage(id, false));
			AddPlayer(link.conn, link);
		}

		// Clones the player prefab for a connection, on the host and on every client.
		static void AddPlayer(NetworkConnection conn, Link owner)
		{
			if (manager.playerPrefab == null) { Debug.LogError("NetworkManager has no playerPrefab: no player spawned."); return; }
			uint id = nextNetId++;
			var go = Object.Instantiate(manager.playerPrefab);
			conn.players.Add(go);
			objects[id] = go;
			bool local = owner == null;
			Each(go, b => { b.netId = id; b.isServer = true; b.isClient = true; b.isLocalPlayer = b.hasAuthority = local; });
			Each(go, b => b.OnStartClient());
			if (local) Each(go, b => b.OnStartLocalPlayer());
			foreach (var link in links) Send(link, SpawnMessage(id, link == owner));
		}

		static byte[] SpawnMessage(uint id, bool local) { return Message(Spawn, id, w => w.Write(local)); }

		internal static void DestroyPlayers(NetworkConnection conn)
		{
			foreach (var go in conn.players)
			{
				uint id = objects.FirstOrDefault(p => ReferenceEquals(p.Value, go)).Key;
				if (objects.Remove(id)) foreach (var link in links) Send(link, Message(Unspawn, id, null));
				Remove(go);
			}
			conn.players.Clear();
		}

		internal static void StopServer()
		{
			listener?.Stop();
			listener = null;
			foreach (var link in links) Close(link);
			links.Clear();
		}

		// ---- client ----
		internal static void StartClient(NetworkManager m)
		{
			CloseAll();
			manager = m;
			var link = toServer = new Link { conn = new NetworkConnection { connectionId = 0, address = m.networkAddress } };
			string host = m.networkAddress;
			int port = m.networkPort;
			var thread = new Thread(() =>
			{
				try
				{
					var tcp = new TcpClient { NoDelay = true };
					tcp.Connect(host, port);
					if (!link.open) { tcp.Close(); return; }
					link.tcp = tcp;
					link.stream = tcp.GetStream();
				}
				catch (Exception)
				{
					link.conn.lastError = NetworkError.Timeout;
					Engine.Post(() => Dropped(link));
					return;
				}
				Read(link);
			}) { IsBackground = true };
			thread.Start();
		}

		// Stops this process's client: the network removes every player object it shows.
		internal static void StopClient()
		{
			if (toServer != null) Close(toServer);
			toServer = null;
			localConn = null;
			foreach (var go in objects.Values.ToList()) Remove(go);
			objects.Clear();
		}

		// ---- commands and RPCs ----
		// The host runs its own commands through its local connection; a client sends them to the server.
		internal static void SendCommand(NetworkBehaviour b, string method, object[] args)
		{
			if (Hosting) Engine.Post(() => b.Call(method, typeof(CommandAttribute), args));
			else if (toServer != null) Send(toServer, CallFrame(Command, b, method, args));
			else Debug.LogError("Send command attempted with no client running: " + method);
		}

		internal static void SendRpc(NetworkBehaviour b, string method, object[] args)
		{
			if (!Hosting) { Debug.LogError("ClientRpc " + method + " called on a client; only the server sends it."); return; }
			Engine.Post(() => b.Call(method, typeof(ClientRpcAttribute), args));
			var frame = CallFrame(Rpc, b, method, args);
			foreach (var link in links) Send(link, frame);
		}

		// ---- messages ----
		// A frame: its length, then kind, netId and the kind's own fields.
		static byte[] Message(byte kind, uint netId, Action<BinaryWriter> fields)
		{
			var body = new MemoryStream();
			var w = new BinaryWriter(body);
			w.Write(0);
			w.Write(kind);
			w.Write(netId);
			fields?.Invoke(w);
			w.Seek(0, SeekOrigin.Begin);
			w.Write((int)body.Length - 4);
			return body.ToArray();
		}

		static byte[] CallFrame(byte kind, NetworkBehaviour b, string method, object[] args)
		{
			int index = Array.IndexOf(b.gameObject.GetComponents<NetworkBehaviour>(), b);
			return Message(kind, b.netId, w =>
			{
				w.Write(index);
				w.Write(method);
				w.Write(args.Length);
				foreach (var a in args) WriteValue(w, a);
			});
		}

		static void Send(Link link, byte[] frame)
		{
			if (!link.open || link.stream == null) return;
			try { link.stream.Write(frame, 0, frame.Length); }
			catch (Exception) { } // the reader notices the drop
		}

		static void StartReader(Link link)
		{
			new Thread(() => Read(link)) { IsBackground = true }.Start();
		}

		static void Read(Link link)
		{
			try
			{
				var size = new byte[4];
				while (true)
				{
					if (!Fill(link.stream, size)) break;
					var body = new byte[BitConverter.ToInt32(size, 0)];
					if (!Fill(link.stream, body)) break;
					Engine.Post(() => { if (link.open) Handle(link, body); });
				}
			}
			catch (Exception) { link.conn.lastError = NetworkError.Timeout; }
			Engine.Post(() => Dropped(link));
		}

		static bool Fill(Stream s, byte[] buffer)
		{
			for (int n = 0; n < buffer.Length;)
			{
				int got = s.Read(buffer, n, buffer.Length - n);
				if (got == 0) return false;
				n += got;
			}
			return true;
		}

		static void Handle(Link link, byte[] body)
		{
			var r = new BinaryReader(new MemoryStream(body));
			byte kind = r.ReadByte();
			uint id = r.ReadUInt32();
			objects.TryGetValue(id, out var go);
			switch (kind)
			{
				case Spawn:
					bool local = r.ReadBoolean();
					if (manager.playerPrefab == null) { Debug.LogError("NetworkManager has no playerPrefab: cannot spawn player " + id); return; }
					go = objects[id] = Object.Instantiate(manager.playerPrefab);
					Each(go, b => { b.netId = id; b.isServer = false; b.isClient = true; b.isLocalPlayer = b.hasAuthority = local; });
					Each(go, b => b.OnStartClient());
					if (local) Each(go, b => b.OnStartLocalPlayer());
					break;
				case Unspawn:
					objects.Remove(id);
					Remove(go);
					break;
				default:
					int index = r.ReadInt32();
					string method = r.ReadString();
					var args = new object[r.ReadInt32()];
					for (int i = 0; i < args.Length; i++) args[i] = ReadValue(r);
					if (go == null) return; // gone already (scene change)
					var behaviours = go.GetComponents<NetworkBehaviour>();
					if (index >= 0 && index < behaviours.Length)
						behaviours[index].Call(method, kind == Command ? typeof(CommandAttribute) : typeof(ClientRpcAttribute), args);
					break;
			}
		}

		// The connection ended: the server drops that client, a client loses its server.
		static void Dropped(Link link)
		{
			if (!link.open) return;
			Close(link);
			if (links.Remove(link)) { if (manager != null) manager.OnServerDisconnect(link.conn); }
			else if (link == toServer && manager != null) manager.OnClientDisconnect(link.conn);
		}

		static void Close(Link link)
		{
			link.open = false;
			link.tcp?.Close();
		}

		// The network removes an object: OnNetworkDestroy, then Destroy.
		static void Remove(GameObject go)
		{
			if (go == null) return;
			Each(go, b => b.OnNetworkDestroy());
			Object.Destroy(go);
		}

		static void Each(GameObject go, Action<NetworkBehaviour> call)
		{
			foreach (var b in go.GetComponents<NetworkBehaviour>())
			{
				try { call(b); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		// Argument values: the types the game's commands pass.
		static void WriteValue(BinaryWriter w, object a)
		{
			switch (a)
			{
				case null: w.Write((byte)0); break;
				case int i: w.Write((byte)1); w.Write(i); break;
				case string s: w.Write((byte)2); w.Write(s); break;
				case bool b: w.Write((byte)3); w.Write(b); break;
				case float f: w.Write((byte)4); w.Write(f); break;
				case int[] ia: w.Write((byte)5); w.Write(ia.Length); foreach (var i in ia) w.Write(i); break;
				case string[] sa: w.Write((byte)6); w.Write(sa.Length); foreach (var s in sa) w.Write(s); break;
				default: throw new ArgumentException("UNET stand-in cannot send a " + a.GetType().Name);
			}
		}

		static object ReadValue(BinaryReader r)
		{
			switch (r.ReadByte())
			{
				case 1: return r.ReadInt32();
				case 2: return r.ReadString();
				case 3: return r.ReadBoolean();
				case 4: return r.ReadSingle();
				case 5: { var a = new int[r.ReadInt32()]; for (int i = 0; i < a.Length; i++) a[i] = r.ReadInt32(); return a; }
				case 6: { var a = new string[r.ReadInt32()]; for (int i = 0; i < a.Length; i++) a[i] = r.ReadString(); return a; }
				default: return null;
			}
		}

		// ---- discovery ----
		internal static bool StartAdvertising(NetworkDiscovery d)
		{
			var udp = new UdpClient(new IPEndPoint(IPAddress.Parse(Address), 0));
			var to = new IPEndPoint(IPAddress.Parse(Address), d.broadcastPort);
			byte[] data = Encoding.UTF8.GetBytes(d.broadcastData ?? "");
			var beacon = new Beacon { udp = udp };
			beacon.timer = new Timer(_ =>
			{
				try { udp.Send(data, data.Length, to); }
				catch (Exception) { } // stopped
			}, null, 0, Math.Max(d.broadcastInterval, 1));
			Keep(d, beacon);
			return true;
		}

		internal static bool StartListening(NetworkDiscovery d)
		{
			var udp = new UdpClient();
			udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			try { udp.Client.Bind(new IPEndPoint(IPAddress.Parse(Address), d.broadcastPort)); }
			catch (SocketException e)
			{
				Debug.LogError("NetworkDiscovery cannot listen on port " + d.broadcastPort + ": " + e.Message);
				udp.Close();
				return false;
			}
			var beacon = new Beacon { udp = udp };
			Keep(d, beacon);
			new Thread(() =>
			{
				while (true)
				{
					var from = new IPEndPoint(IPAddress.Any, 0);
					byte[] data;
					try { data = udp.Receive(ref from); }
					catch (Exception) { return; } // stopped
					string address = from.Address.ToString(), text = Encoding.UTF8.GetString(data);
					Engine.Post(() =>
					{
						if (beacons.TryGetValue(d, out var b) && b == beacon && d != null && d.running) d.OnReceivedBroadcast(address, text);
					});
				}
			}) { IsBackground = true }.Start();
			return true;
		}

		static void Keep(NetworkDiscovery d, Beacon beacon)
		{
			// Sockets of discoveries whose object is gone are closed first.
			foreach (var old in beacons.Keys.Where(k => k == null || ReferenceEquals(k, d)).ToList()) StopBeacon(old);
			beacons[d] = beacon;
		}

		internal static void StopBeacon(NetworkDiscovery d)
		{
			if (!beacons.TryGetValue(d, out var b)) return;
			beacons.Remove(d);
			b.timer?.Dispose();
			b.udp.Close();
		}

		// ---- the whole layer ----
		// Closes every socket at once, with no callbacks and no object removed.
		internal static void Shutdown()
		{
			CloseAll();
			foreach (var d in beacons.Keys.ToList()) d.StopBroadcast();
			foreach (var d in beacons.Keys.ToList()) StopBeacon(d);
		}

		static void CloseAll()
		{
			StopServer();
			if (toServer != null) Close(toServer);
			toServer = null;
			localConn = null;
			objects.Clear();
			if (manager != null) manager.serverActive = manager.clientActive = false;
			manager = null;
		}
	}
}
