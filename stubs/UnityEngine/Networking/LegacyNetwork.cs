// Stand-in for Unity's legacy networking UnityEngine.Network and NetworkPlayer: there are no legacy
// connections here.
namespace UnityEngine
{
	public struct NetworkPlayer
	{
		public string ipAddress;
		public int port;
	}

	public static class Network
	{
		public static NetworkPlayer[] connections => new NetworkPlayer[0];

		public static void CloseConnection(NetworkPlayer target, bool sendDisconnectionNotification)
		{
			Debug.LogWarning("Network.CloseConnection: no connection to " + target.ipAddress + ":" + target.port);
		}
	}
}
