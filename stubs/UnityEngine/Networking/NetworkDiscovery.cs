// Stand-in for UNET's NetworkDiscovery: a server sends broadcastData every broadcastInterval ms by UDP to
// NetworkTransport.Address:broadcastPort; a client listens there and gets OnReceivedBroadcast on the main thread.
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
			if (!NetworkTransport.StartAdvertising(this)) return false;
			running = isServer = true;
			return true;
		}

		public bool StartAsClient()
		{
			if (hostId == -1 || running) return false;
			if (!NetworkTransport.StartListening(this)) return false;
			running = isClient = true;
			return true;
		}

		public void StopBroadcast()
		{
			if (hostId == -1) return;
			NetworkTransport.StopBeacon(this);
			running = isServer = isClient = false;
			hostId = -1;
		}

		// Its sockets close with the object.
		void OnDestroy() { StopBroadcast(); }

		// Called on the main thread with each broadcast a client receives.
		public virtual void OnReceivedBroadcast(string fromAddress, string data) { }
	}
}
