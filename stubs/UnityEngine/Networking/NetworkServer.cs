// Stand-in for UNET's NetworkServer, NetworkConnection, NetworkError, LogFilter, NetworkReader and NetworkWriter.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
	public static class NetworkServer
	{
		public static bool active { get; internal set; }

		// Removes the player objects spawned for that connection, here and on the other clients.
		public static void DestroyPlayersForConnection(NetworkConnection conn)
		{
			NetworkTransport.DestroyPlayers(conn);
		}
	}

	public class NetworkConnection
	{
		public int connectionId;
		public string address;
		public NetworkError lastError = NetworkError.Ok;
		internal readonly List<GameObject> players = new List<GameObject>();
	}

	public enum NetworkError { Ok, Timeout }

	public static class LogFilter
	{
		public static bool logError = true;
	}

	// The scripts only name these in OnSerialize/OnDeserialize; nothing is synchronised through them here.
	public class NetworkWriter { }
	public class NetworkReader { }
}
