// Stand-in for UNET's NetworkDiscovery: the host advertises broadcastData, clients listen for it. No transport
// yet: the state changes (hostId, running, isServer, isClient) happen, but nothing is sent or received.
namespace UnityEngine.Networking
{
	public class NetworkDiscovery : MonoBehaviour
	{
		static int nextHostId;

		public int broadcastPort = 47777;
		public int broadcastInterval = 1000; // ms between two broadcasts of the server
		public string broadcastData = "HELLO";

		public int hostId { get; private set; } = -1;
		public bool running { get; private set; }
		public bool isServer { get; private set; }
		public bool isClient { get; private set; }

		public bool Initialize()
		{
			if (hostId == -1) hostId = nextHostId++;
			return true;
		}

		public bool StartAsServer()
		{
			if (hostId == -1 || running) return false;
			running = isServer = true;
			if (NetworkManager.transport != null) NetworkManager.transport.StartBroadcast(this);
			return true;
		}

		public bool StartAsClient()
		{
			if (hostId == -1 || running) return false;
			running = isClient = true;
			if (NetworkManager.transport != null) NetworkManager.transport.StartBroadcast(this);
			return true;
		}

		public void StopBroadcast()
		{
			if (hostId == -1) return;
			if (running && NetworkManager.transport != null) NetworkManager.transport.StopBroadcast(this);
			running = isServer = isClient = false;
			hostId = -1;
		}

		// Called on the main thread with each broadcast a client receives.
		public virtual void OnReceivedBroadcast(string fromAddress, string data) { }
	}
}
