using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Online search: the battle button joins a random open room of this game for two players, or
/// creates one when none matches. Once the room holds two players the accept panel (JoinBattle)
/// takes the place of the search panel.
/// </summary>
public class matchmacking : Photon.MonoBehaviour
{
    public static matchmacking m_Instance;

    const byte playersPerRoom = 2;

    public JoinBattle joinBattle;
    public GameObject SearchForAGame;

    public bool Roomcreate;
    public bool Roomisfull;

    void Awake()
    {
        m_Instance = this;
    }

    /// <summary>
    /// The properties a room of this game carries and a search expects.
    /// </summary>
    public static Hashtable roomProperties()
    {
        Hashtable props = new Hashtable();
        props[RoomProperty.SearchPlayers] = (int)playersPerRoom;
        props[RoomProperty.Map] = 0;
        return props;
    }

    // The battle button
    public void BtnBattle()
    {
        if (PhotonNetwork.inRoom)
        {
            return;
        }
        PhotonNetwork.JoinRandomRoom(roomProperties(), playersPerRoom);
    }

    // No open room matches: this copy opens one and waits there for a second player.
    public void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        RoomOptions options = new RoomOptions();
        options.MaxPlayers = playersPerRoom;
        options.CustomRoomProperties = roomProperties();
        options.CustomRoomPropertiesForLobby = new string[] { RoomProperty.SearchPlayers, RoomProperty.Map };
        Roomcreate = PhotonNetwork.CreateRoom(null, options, null);
    }

    public void OnJoinedRoom()
    {
        checkRoomIsFull();
    }

    public void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        checkRoomIsFull();
    }

    /// <summary>
    /// NbrJoinMax is set before the panel shows: JoinBattle loads the game as soon as NbrJoin
    /// equals NbrJoinMax.
    /// </summary>
    void checkRoomIsFull()
    {
        if (!Roomisfull && PhotonNetwork.inRoom && PhotonNetwork.room.PlayerCount == playersPerRoom)
        {
            Roomisfull = true;
            joinBattle.NbrJoinMax = playersPerRoom;
            SearchForAGame.SetActive(false);
            joinBattle.gameObject.SetActive(true);
        }
    }
}
