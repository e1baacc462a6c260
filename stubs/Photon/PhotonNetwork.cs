// Stand-in for PUN's PhotonNetwork: the connection and room state and the calls the scripts make, over a link to
// the relay that stands in for the Photon cloud (PhotonRelayClient). Out of a room, RPCs run only in this copy
// (All, and MasterClient).
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;

// What a transport does for PhotonNetwork; it sets the state fields below as the server answers and raises
// the callbacks (OnConnectedToMaster, OnJoinedRoom...) through Engine.Broadcast on the main thread.
internal interface IPhotonTransport
{
	bool Connect(CloudRegionCode region, string gameVersion);
	bool JoinRandomRoom(Hashtable expectedProperties, byte expectedMaxPlayers);
	bool CreateRoom(string roomName, RoomOptions options, TypedLobby lobby);
	void LeaveRoom();
	void Disconnect();
	void SendRpc(PhotonView view, string method, PhotonTargets target, object[] args);
	void SendSerialize(PhotonView view, object[] values);
}

public static class PhotonNetwork
{
	internal static IPhotonTransport transport; // the current link, null when disconnected
	internal static bool isConnected;
	internal static Room currentRoom;
	internal static int masterClientId = -1;
	internal static CloudRegionCode region = CloudRegionCode.none;
	internal static int rpcsSent, rpcsReceived;
	internal static long messagesIn, messagesOut, bytesIn, bytesOut;
	internal const float serializeInterval = 0.1f;

	public static bool autoJoinLobby = true;
	public static string gameVersion;
	public static readonly PhotonPlayer player = new PhotonPlayer(-1);

	public static bool connected => isConnected;
	public static bool inRoom => currentRoom != null;
	public static Room room => currentRoom;
	public static bool isMasterClient => player.IsMasterClient;

	public static bool ConnectToRegion(CloudRegionCode code, string version)
	{
		if (transport != null)
		{
			Debug.LogError("ConnectToRegion() failed. Can only connect while disconnected.");
			return false;
		}
		region = code;
		gameVersion = version;
		transport = new PhotonRelayClient();
		return transport.Connect(code, version);
	}

	public static bool JoinRandomRoom() { return JoinRandomRoom(null, 0); }
	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
	{
		if (!Ready("JoinRandomRoom")) return false;
		return transport.JoinRandomRoom(expectedCustomRoomProperties, expectedMaxPlayers);
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!Ready("CreateRoom")) return false;
		return transport.CreateRoom(roomName, roomOptions ?? new RoomOptions(), typedLobby ?? TypedLobby.Default);
	}

	static bool Ready(string operation)
	{
		if (isConnected && !inRoom) return true;
		Debug.LogError(operation + " failed. Client is not on the master server or not yet ready to call operations.");
		return false;
	}

	public static bool LeaveRoom(bool becomeInactive = true)
	{
		if (!inRoom) return false;
		transport.LeaveRoom();
		LeftRoom();
		Engine.Post(() => { if (isConnected) Broadcast(autoJoinLobby ? "OnJoinedLobby" : "OnConnectedToMaster"); });
		return true;
	}

	public static void Disconnect()
	{
		if (transport == null) return;
		transport.Disconnect();
		Dropped();
	}

	// The link is gone (closed here or by the relay).
	internal static void Dropped()
	{
		transport = null;
		isConnected = false;
		if (inRoom) LeftRoom();
		Engine.Post(() => Broadcast("OnDisconnectedFromPhoton"));
	}

	static void LeftRoom()
	{
		currentRoom = null;
		masterClientId = -1;
		Engine.Post(() => Broadcast("OnLeftRoom"));
	}

	public static void LoadLevel(string levelName)
	{
		SceneManager.LoadScene(levelName);
	}

	internal static void Broadcast(string method, params object[] args) { Engine.Broadcast(method, args); }

	internal static void RPC(PhotonView view, string method, PhotonTargets target, object[] args)
	{
		bool local = target == PhotonTargets.All || (target == PhotonTargets.MasterClient && (isMasterClient || !inRoom));
		if (inRoom && !(target == PhotonTargets.MasterClient && local))
		{
			transport.SendRpc(view, method, target, args);
			rpcsSent++;
		}
		if (local) view.Execute(method, args, player);
	}

	// An RPC from another copy, to the view with that viewID in this copy.
	internal static void ReceiveRpc(int viewID, string method, object[] args, PhotonPlayer sender)
	{
		rpcsReceived++;
		var view = View(viewID);
		if (view != null) view.Execute(method, args, sender);
		else Debug.LogWarning("PhotonNetwork: received RPC \"" + method + "\" for a missing view " + viewID + ".");
	}

	internal static void SendSerialize(PhotonView view, object[] values)
	{
		if (inRoom && currentRoom.PlayerCount > 1) transport.SendSerialize(view, values);
	}

	internal static void ReceiveSerialize(int viewID, object[] values, PhotonPlayer sender)
	{
		View(viewID)?.Deserialize(values, sender);
	}

	static PhotonView View(int viewID)
	{
		return Engine.AllObjects.SelectMany(o => o.GetComponents<PhotonView>()).FirstOrDefault(v => v.viewID == viewID);
	}
}
