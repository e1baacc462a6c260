// Stand-in for UNET's NetworkManager: the singleton (set in Awake, kept across scene loads), address, port,
// connection limit and player prefab, and host/client start and stop as state changes that call the matching
// callbacks. No transport yet (a loopback one comes later, through IUnetTransport): with none, no socket is
// opened, no connection is made and no player is spawned.
namespace UnityEngine.Networking
{
	// What a transport does for the UNET stand-in. It raises the connection callbacks (OnServerDisconnect,
	// OnClientDisconnect), spawns the player objects and runs received messages on the main thread (Engine.Post).
	internal interface IUnetTransport
	{
		void StartServer(NetworkManager manager); // listen on networkPort and connect the host's local client
		void StartClient(NetworkManager manager); // connect to networkAddress:networkPort
		void StopServer(NetworkManager manager);
		void StopClient(NetworkManager manager);
		void Shutdown();
		void StartBroadcast(NetworkDiscovery discovery);
		void StopBroadcast(NetworkDiscovery discovery);
		void SendCommand(NetworkBehaviour target, string method, object[] args);
		void SendRpc(NetworkBehaviour target, string method, object[] args);
	}

	public class NetworkManager : MonoBehaviour
	{
#pragma warning disable CS0649 // set by a transport
		internal static IUnetTransport transport;
#pragma warning restore CS0649
		public static NetworkManager singleton;

		public bool dontDestroyOnLoad = true;
		public string networkAddress = "localhost";
		public int networkPort = 7777;
		public int maxConnections = 4;
		public GameObject playerPrefab;

		internal bool serverActive, clientActive;

		// The game destroys the kept manager before it loads a scene holding another one.
		void Awake()
		{
			if (dontDestroyOnLoad) DontDestroyOnLoad(gameObject);
			singleton = this;
		}

		public void StartHost()
		{
			if (serverActive || clientActive) return;
			serverActive = clientActive = true;
			NetworkServer.active = true;
			if (transport != null) transport.StartServer(this);
			OnStartHost();
		}

		public void StartClient()
		{
			if (clientActive) return;
			clientActive = true;
			if (transport != null) transport.StartClient(this);
		}

		public void StopHost()
		{
			if (!serverActive) return;
			OnStopHost();
			serverActive = false;
			NetworkServer.active = false;
			if (transport != null) transport.StopServer(this);
			StopClient();
		}

		public void StopClient()
		{
			if (!clientActive) return;
			OnStopClient();
			clientActive = false;
			if (transport != null) transport.StopClient(this);
		}

		// Drops the whole network layer at once, without callbacks.
		public static void Shutdown()
		{
			if (transport != null) transport.Shutdown();
			NetworkServer.active = false;
			if (singleton != null) singleton.serverActive = singleton.clientActive = false;
		}

		public virtual void OnStartHost() { }
		public virtual void OnStopHost() { }
		public virtual void OnStopClient() { }

		public virtual void OnServerDisconnect(NetworkConnection conn)
		{
			NetworkServer.DestroyPlayersForConnection(conn);
		}

		public virtual void OnClientDisconnect(NetworkConnection conn)
		{
			StopClient();
		}
	}
}
