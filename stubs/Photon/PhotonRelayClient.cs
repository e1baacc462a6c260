// Stand-in for PUN's connection to the Photon cloud: one TCP link to the relay (PhotonRelay). Sends the
// operations; a reader thread posts each answer and event to the main thread (Engine.Post), where it sets
// PhotonNetwork's state and raises the PUN callbacks (Engine.Broadcast), in the order they arrived.
using System;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using ExitGames.Client.Photon;
using UnityEngine;

internal class PhotonRelayClient : IPhotonTransport
{
	volatile TcpClient tcp;
	readonly object writeLock = new object();

	bool Current => PhotonNetwork.transport == this;

	public bool Connect(CloudRegionCode region, string gameVersion)
	{
		string address = PhotonRelay.Address;
		int port = PhotonRelay.Port;
		new Thread(() =>
		{
			bool launched = false;
			for (int attempt = 0; attempt < 100 && tcp == null && Current; attempt++)
			{
				var t = new TcpClient();
				try { t.Connect(address, port); t.NoDelay = true; tcp = t; }
				catch (SocketException)
				{
					t.Dispose();
					if (!launched) { launched = true; try { PhotonRelay.Launch(); } catch (Exception e) { Debug.LogWarning("PhotonNetwork: could not start the relay: " + e.Message); } }
					Thread.Sleep(100);
				}
			}
			// When no relay answers, this only logs an error and clears the transport, whereas PUN
			// would raise OnFailedToConnectToPhoton.
			if (tcp == null) { Engine.Post(() => { if (Current) { PhotonNetwork.transport = null; Debug.LogError("PhotonNetwork: no relay at " + address + ":" + port + "."); } }); return; }
			if (!Current) { tcp.Close(); return; }
			Send("connect", region.ToString(), gameVersion);
			try
			{
				while (true)
				{
					object[] m = PhotonWire.Read(tcp.GetStream(), out int size);
					if (m == null) break;
					Interlocked.Increment(ref PhotonNetwork.messagesIn);
					Interlocked.Add(ref PhotonNetwork.bytesIn, size);
					Engine.Post(() => { if (Current) Handle(m); });
				}
			}
			catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException || e is InvalidOperationException) { }
			Engine.Post(() => { if (Current) PhotonNetwork.Dropped(); });
		}) { IsBackground = true }.Start();
		return true;
	}

	void Send(params object[] message)
	{
		lock (writeLock)
		{
			try
			{
				int size = PhotonWire.Write(tcp.GetStream(), message);
				PhotonNetwork.messagesOut++;
				PhotonNetwork.bytesOut += size;
			}
			catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException || e is InvalidOperationException) { }
		}
	}

	public bool JoinRandomRoom(Hashtable expectedProperties, byte expectedMaxPlayers)
	{
		Send("joinRandom", expectedProperties, (int)expectedMaxPlayers);
		return true;
	}

	public bool CreateRoom(string roomName, RoomOptions options, TypedLobby lobby)
	{
		// The lobby argument is ignored, so rooms are kept apart only by region and game version,
		// not by TypedLobby as in PUN.
		Send("create", roomName, (int)options.MaxPlayers, options.IsOpen, options.IsVisible, options.CustomRoomProperties);
		return true;
	}

	public void LeaveRoom() { Send("leave"); }

	public void Disconnect() { tcp?.Close(); }

	public void SendRpc(PhotonView view, string method, PhotonTargets target, object[] args)
	{
		Send("rpc", view.viewID, method, (int)target, args ?? new object[0]);
	}

	public void SendSerialize(PhotonView view, object[] values) { Send("serialize", view.viewID, values); }

	static PhotonPlayer Player(int id)
	{
		var room = PhotonNetwork.currentRoom;
		return room?.players.FirstOrDefault(p => p.ID == id) ?? new PhotonPlayer(id);
	}

	static void Handle(object[] m)
	{
		var room = PhotonNetwork.currentRoom;
		switch ((string)m[0])
		{
			case "connected":
				PhotonNetwork.isConnected = true;
				PhotonNetwork.player.ID = (int)m[1];
				PhotonNetwork.Broadcast(PhotonNetwork.autoJoinLobby ? "OnJoinedLobby" : "OnConnectedToMaster");
				break;
			case "joined":
				room = new Room { Name = (string)m[1], MaxPlayers = (byte)Math.Min((int)m[2], 255), CustomProperties = (Hashtable)m[3] };
				foreach (int id in (int[])m[4]) room.players.Add(id == PhotonNetwork.player.ID ? PhotonNetwork.player : new PhotonPlayer(id));
				room.PlayerCount = room.players.Count;
				PhotonNetwork.currentRoom = room;
				PhotonNetwork.masterClientId = (int)m[5];
				if ((bool)m[6]) PhotonNetwork.Broadcast("OnCreatedRoom");
				PhotonNetwork.Broadcast("OnJoinedRoom");
				break;
			case "joinRandomFailed":
				PhotonNetwork.Broadcast("OnPhotonRandomJoinFailed", new object[] { new object[] { (short)32760, "No match found" } });
				break;
			case "createFailed":
				PhotonNetwork.Broadcast("OnPhotonCreateRoomFailed", new object[] { new object[] { (short)32766, m[1] } });
				break;
			case "playerJoined":
				if (room == null) break;
				// Nick names are never sent, so other players keep an empty NickName here, unlike
				// PUN, which passes them on.
				var joined = new PhotonPlayer((int)m[1]);
				room.players.Add(joined);
				room.PlayerCount = room.players.Count;
				PhotonNetwork.Broadcast("OnPhotonPlayerConnected", joined);
				break;
			case "playerLeft":
				if (room == null) break;
				var gone = Player((int)m[1]);
				room.players.Remove(gone);
				room.PlayerCount = room.players.Count;
				if (PhotonNetwork.masterClientId != (int)m[2])
				{
					PhotonNetwork.masterClientId = (int)m[2];
					PhotonNetwork.Broadcast("OnMasterClientSwitched", Player((int)m[2]));
				}
				PhotonNetwork.Broadcast("OnPhotonPlayerDisconnected", gone);
				break;
			case "rpc":
				if (room != null) PhotonNetwork.ReceiveRpc((int)m[2], (string)m[3], (object[])m[5], Player((int)m[1]));
				break;
			case "serialize":
				if (room != null) PhotonNetwork.ReceiveSerialize((int)m[2], (object[])m[3], Player((int)m[1]));
				break;
		}
	}
}
