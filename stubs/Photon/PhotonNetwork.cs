// Stand-in for PUN's PhotonNetwork: the connection and room state and the calls the scripts make. There is no
// transport yet (a relay comes later, through IPhotonTransport): with none, nothing connects, and RPCs run only
// in this copy (All, and MasterClient when this copy is master or out of a room).
using System;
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
}

public static class PhotonNetwork
{
#pragma warning disable CS0649 // set by a transport
	internal static IPhotonTransport transport;
	internal static bool isConnected;
	internal static Room currentRoom;
#pragma warning restore CS0649
	internal static int masterClientId = -1;
	internal static CloudRegionCode region = CloudRegionCode.none;
	internal static int rpcsSent, rpcsReceived;

	public static bool autoJoinLobby = true;
	public static string gameVersion;
	public static readonly PhotonPlayer player = new PhotonPlayer(true, -1);

	public static bool connected => isConnected;
	public static bool inRoom => currentRoom != null;
	public static Room room => currentRoom;
	public static bool isMasterClient => player.IsMasterClient;

	public static bool ConnectToRegion(CloudRegionCode code, string version)
	{
		region = code;
		gameVersion = version;
		if (transport == null)
		{
			Debug.LogWarning("PhotonNetwork: no relay to connect to (region " + code + "); staying offline.");
			return false;
		}
		return transport.Connect(code, version);
	}

	public static bool JoinRandomRoom() { return JoinRandomRoom(null, 0); }
	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
	{
		if (transport == null || !isConnected || inRoom) return false;
		return transport.JoinRandomRoom(expectedCustomRoomProperties, expectedMaxPlayers);
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (transport == null || !isConnected || inRoom) return false;
		return transport.CreateRoom(roomName, roomOptions ?? new RoomOptions(), typedLobby ?? TypedLobby.Default);
	}

	public static bool LeaveRoom(bool becomeInactive = true)
	{
		if (transport == null || !inRoom) return false;
		transport.LeaveRoom();
		return true;
	}

	public static void Disconnect()
	{
		if (transport != null) transport.Disconnect();
	}

	public static void LoadLevel(string levelName)
	{
		SceneManager.LoadScene(levelName);
	}

	internal static void RPC(PhotonView view, string method, PhotonTargets target, object[] args)
	{
		bool local = target == PhotonTargets.All || (target == PhotonTargets.MasterClient && (isMasterClient || !inRoom));
		if (transport != null && inRoom && !(target == PhotonTargets.MasterClient && local))
		{
			transport.SendRpc(view, method, target, args);
			rpcsSent++;
		}
		if (local) view.Execute(method, args, player);
	}

	// For a transport: an RPC from another copy, to the view with that viewID in this copy.
	internal static void ReceiveRpc(int viewID, string method, object[] args, PhotonPlayer sender)
	{
		rpcsReceived++;
		var view = Engine.AllObjects.SelectMany(o => o.GetComponents<PhotonView>()).FirstOrDefault(v => v.viewID == viewID);
		if (view != null) view.Execute(method, args, sender);
		else Debug.LogWarning("PhotonNetwork: received RPC \"" + method + "\" for a missing view " + viewID + ".");
	}
}
