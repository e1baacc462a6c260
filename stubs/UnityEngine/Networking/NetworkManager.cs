// Stand-in for UNET's NetworkManager: the singleton (set in Awake, kept across scene loads), address, port,
// connection limit and player prefab; StartHost (a server on networkPort plus a local client), StartClient
// (connects to networkAddress:networkPort), the stops and Shutdown, over NetworkTransport, with the callbacks.
namespace UnityEngine.Networking
{
	public class NetworkManager : MonoBehaviour
	{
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
			if (!NetworkTransport.StartServer(this)) return;
			serverActive = clientActive = true;
			NetworkServer.active = true;
			OnStartHost();
		}

		public void StartClient()
		{
			if (clientActive) return;
			NetworkTransport.StartClient(this);
			clientActive = true;
		}

		public void StopHost()
		{
			if (!serverActive) return;
			OnStopHost();
			serverActive = false;
			NetworkServer.active = false;
			NetworkTransport.StopServer();
			StopClient();
		}

		public void StopClient()
		{
			if (!clientActive) return;
			OnStopClient();
			clientActive = false;
			NetworkTransport.StopClient();
		}

		// Drops the whole network layer at once (sockets and discovery), without callbacks.
		public static void Shutdown()
		{
			NetworkTransport.Shutdown();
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
