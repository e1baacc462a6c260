// Stand-in for the Photon cloud: a small relay on this machine (Address:Port) holding the rooms of each region
// and game version, matching random joins, and passing RPCs and serialized views between the players of a room.
// The first client that finds none listening starts one in its own process (Program with "--photon-relay PORT");
// it ends once no client has been connected for IdleSeconds.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using ExitGames.Client.Photon;

public static class PhotonRelay
{
	public static string Address = "127.0.0.1";
	public static int Port = 4530;
	/// <summary>The program (an exe or .dll) that runs the relay when given "--photon-relay PORT"; null: this program.</summary>
	public static string Program;
	const float IdleSeconds = 20f;

	class Client
	{
		public int Id;
		public TcpClient Tcp;
		public string Lobby;
		public Room Room;
	}

	class Room
	{
		public string Name, Lobby;
		public int Max;
		public bool Open, Visible;
		public Hashtable Props;
		public readonly List<Client> Players = new List<Client>();
		public int Master;
	}

	static readonly object gate = new object();
	static readonly List<Client> clients = new List<Client>();
	static readonly List<Room> rooms = new List<Room>();
	static int nextId = 1;

	/// <summary>Starts the relay in a process of its own.</summary>
	internal static void Launch()
	{
		string program = Program ?? Assembly.GetEntryAssembly().Location;
		string apphost = Path.ChangeExtension(program, OperatingSystem.IsWindows() ? ".exe" : null);
		ProcessStartInfo start;
		if (program.EndsWith(".dll") && !File.Exists(apphost))
		{
			string self = Environment.ProcessPath;
			string dotnet = Path.GetFileNameWithoutExtension(self) == "dotnet" ? self : Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet";
			start = new ProcessStartInfo(dotnet);
			start.ArgumentList.Add(program);
		}
		else start = new ProcessStartInfo(program.EndsWith(".dll") ? apphost : program);
		start.ArgumentList.Add("--photon-relay");
		start.ArgumentList.Add(Port.ToString());
		// Its own standard streams, so it neither reads this copy's commands nor keeps its output open.
		start.UseShellExecute = false;
		start.RedirectStandardInput = start.RedirectStandardOutput = start.RedirectStandardError = true;
		Process.Start(start);
	}

	/// <summary>Runs the relay until no client has been connected for IdleSeconds; 1 when the port is taken.</summary>
	public static int Run(int port)
	{
		var listener = new TcpListener(IPAddress.Parse(Address), port);
		try { listener.Start(); }
		catch (SocketException) { return 1; }
		new Thread(() =>
		{
			try { while (true) Serve(listener.AcceptTcpClient()); }
			catch (SocketException) { }
			catch (ObjectDisposedException) { }
		}) { IsBackground = true }.Start();
		var idle = Stopwatch.StartNew();
		while (idle.Elapsed.TotalSeconds < IdleSeconds)
		{
			Thread.Sleep(250);
			lock (gate) if (clients.Count > 0) idle.Restart();
		}
		listener.Stop();
		return 0;
	}

	static void Serve(TcpClient tcp)
	{
		tcp.NoDelay = true;
		tcp.SendTimeout = 5000;
		var client = new Client { Tcp = tcp };
		lock (gate) { client.Id = nextId++; clients.Add(client); }
		new Thread(() =>
		{
			try
			{
				var stream = tcp.GetStream();
				object[] m;
				while ((m = PhotonWire.Read(stream, out _)) != null) lock (gate) Handle(client, m);
			}
			catch (IOException) { }
			catch (InvalidDataException) { }
			lock (gate) { Leave(client); clients.Remove(client); }
			tcp.Close();
		}) { IsBackground = true }.Start();
	}

	static void Send(Client to, params object[] message)
	{
		try { PhotonWire.Write(to.Tcp.GetStream(), message); }
		catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException) { to.Tcp.Close(); }
	}

	static void Handle(Client c, object[] m)
	{
		switch ((string)m[0])
		{
			case "connect":
				c.Lobby = m[1] + "/" + m[2];
				Send(c, "connected", c.Id);
				break;
			case "joinRandom":
				var expected = (Hashtable)m[1];
				int max = (int)m[2];
				var found = rooms.FirstOrDefault(r => r.Lobby == c.Lobby && r.Open && r.Visible && r.Players.Count < r.Max
					&& (max == 0 || r.Max == max) && (expected == null || expected.All(p => Equals(r.Props[p.Key], p.Value))));
				if (c.Room != null || found == null) Send(c, "joinRandomFailed");
				else Join(c, found, false);
				break;
			case "create":
				string name = (string)m[1] ?? Guid.NewGuid().ToString();
				if (c.Room != null || rooms.Any(r => r.Lobby == c.Lobby && r.Name == name)) { Send(c, "createFailed", "A room with that name exists."); break; }
				var room = new Room { Name = name, Lobby = c.Lobby, Max = (int)m[2], Open = (bool)m[3], Visible = (bool)m[4], Props = (Hashtable)m[5] ?? new Hashtable(), Master = c.Id };
				if (room.Max == 0) room.Max = 255;
				rooms.Add(room);
				Join(c, room, true);
				break;
			case "leave":
				Leave(c);
				break;
			case "rpc":
			case "serialize":
				if (c.Room == null) break;
				// rpc: viewID, method, target (0 All, 1 Others, 2 MasterClient), args; serialize: viewID, values.
				bool toMaster = (string)m[0] == "rpc" && (int)m[3] == (int)PhotonTargets.MasterClient;
				var forward = new object[m.Length + 1];
				forward[0] = m[0];
				forward[1] = c.Id;
				Array.Copy(m, 1, forward, 2, m.Length - 1);
				foreach (var p in c.Room.Players)
					if (p != c && (!toMaster || p.Id == c.Room.Master)) Send(p, forward);
				break;
		}
	}

	static void Join(Client c, Room room, bool created)
	{
		foreach (var p in room.Players) Send(p, "playerJoined", c.Id);
		room.Players.Add(c);
		c.Room = room;
		Send(c, "joined", room.Name, room.Max, room.Props, room.Players.Select(p => p.Id).ToArray(), room.Master, created);
	}

	static void Leave(Client c)
	{
		var room = c.Room;
		if (room == null) return;
		c.Room = null;
		room.Players.Remove(c);
		if (room.Players.Count == 0) { rooms.Remove(room); return; }
		if (room.Master == c.Id) room.Master = room.Players[0].Id;
		foreach (var p in room.Players) Send(p, "playerLeft", c.Id, room.Master);
	}
}
