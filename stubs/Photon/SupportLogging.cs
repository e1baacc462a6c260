// Stand-in for PUN's SupportLogging component: logs the connection's events and, with LogTrafficStats, its
// traffic every 10 s, through Debug.Log.
using UnityEngine;

public class SupportLogging : MonoBehaviour
{
	public bool LogTrafficStats;

	void Start()
	{
		if (LogTrafficStats) InvokeRepeating("LogStats", 10f, 10f);
	}

	public void LogStats()
	{
		Debug.Log("SupportLogger traffic: connected " + PhotonNetwork.connected + ", in room " + PhotonNetwork.inRoom
			+ ", out " + PhotonNetwork.messagesOut + " messages (" + PhotonNetwork.bytesOut + " bytes), in " + PhotonNetwork.messagesIn
			+ " messages (" + PhotonNetwork.bytesIn + " bytes), RPCs sent " + PhotonNetwork.rpcsSent + ", received " + PhotonNetwork.rpcsReceived);
	}

	void OnConnectedToMaster() { Debug.Log("SupportLogger OnConnectedToMaster(), region " + PhotonNetwork.region + ", version " + PhotonNetwork.gameVersion); }
	void OnJoinedRoom() { Debug.Log("SupportLogger OnJoinedRoom() " + PhotonNetwork.room.Name + ", players " + PhotonNetwork.room.PlayerCount + ", me " + PhotonNetwork.player); }
	void OnCreatedRoom() { Debug.Log("SupportLogger OnCreatedRoom() " + PhotonNetwork.room.Name); }
	void OnLeftRoom() { Debug.Log("SupportLogger OnLeftRoom()"); }
	void OnDisconnectedFromPhoton() { Debug.Log("SupportLogger OnDisconnectedFromPhoton()"); }
}
