// Stand-in for PUN's small types: PhotonTargets, PunRPC, PhotonMessageInfo, PhotonPlayer, CloudRegionCode,
// Room, RoomOptions and TypedLobby.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public enum PhotonTargets { All, Others, MasterClient }

public enum CloudRegionCode { eu, us, asia, jp, au, usw, sa, kr, none }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public struct PhotonMessageInfo
{
	public PhotonPlayer sender;
	public PhotonView photonView;

	public PhotonMessageInfo(PhotonPlayer sender, PhotonView view)
	{
		this.sender = sender;
		photonView = view;
	}
}

public class PhotonPlayer
{
	public int ID { get; internal set; }
	public string NickName = "";

	public PhotonPlayer(int id)
	{
		ID = id;
	}

	public bool IsMasterClient => PhotonNetwork.inRoom && PhotonNetwork.masterClientId == ID;

	public override string ToString() { return "#" + ID + " " + NickName; }
}

public class Room
{
	public string Name;
	public int PlayerCount;
	public byte MaxPlayers;
	public bool IsOpen = true;
	public bool IsVisible = true;
	public Hashtable CustomProperties = new Hashtable();
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
}

public class RoomOptions
{
	public byte MaxPlayers;
	public bool IsOpen = true;
	public bool IsVisible = true;
	public Hashtable CustomRoomProperties;
	/// <summary>
	/// Never sent to the relay, which filters random joins on every custom property, while PUN
	/// filters only on those listed here.
	/// </summary>
	public string[] CustomRoomPropertiesForLobby;
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
	public string Name = "";
}
