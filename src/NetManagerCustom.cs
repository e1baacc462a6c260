/*
 * Starts a two-player session one second after Start, hosting or joining according to the
 * persistent startGameAsHost flag, and ties LAN discovery to the session. Starting the host also
 * starts the discovery server. Stopping the host or the client stops broadcasting unless isRevenge
 * is set. The a_ methods wrap the start and stop calls, and both stop paths also call Shutdown.
 */
using UnityEngine;
using UnityEngine.Networking;

public class NetManagerCustom : NetworkManager
{
    public bool isRunning;
    public NetworkDiscovery discovery;

    void Start()
    {
        if (PersistentManagerScript.Instance.startGameAsHost)
        {
          // Invoke resolves these methods by name, so renaming a_StartupHost or a_JoinGame breaks
          // the call without a compile error.
          Invoke("a_StartupHost", 1);
        }
        else
        {
          Invoke("a_JoinGame", 1);
        }
    }

    public override void OnStartHost()
    {
        discovery.Initialize();
        discovery.StartAsServer();
    }

    public override void OnStopHost()
    {
        if (discovery.running && !PersistentManagerScript.Instance.isRevenge) // revenge False
        {
            discovery.StopBroadcast();
        }

        isRunning = false;
    }


    public override void OnStopClient()
    {

        if (  discovery.hostId > -1 && !PersistentManagerScript.Instance.isRevenge) // revenge False
        {
          discovery.StopBroadcast();
        }
    }

    public override void OnServerDisconnect(NetworkConnection conn)
    {
      // The leaving connection's player objects are destroyed first; an error on it only produces
      // a log line, and only when error logging is enabled.
      NetworkServer.DestroyPlayersForConnection(conn);
      if (conn.lastError != NetworkError.Ok)
      {
        if (LogFilter.logError) { Debug.Log("ServerDisconnected due to error: "+conn.lastError); }
      }

    }

    public override void OnClientDisconnect(NetworkConnection conn)
    {
      // Any client-side disconnect stops the client and shuts the manager down.
      a_StopClient();

    }


    public void a_Stop()
    {
      if (isRunning)
      {
        // discovery.isServer decides whether the host or the client path is stopped.
        if (discovery.isServer) {
          a_StopHost();
        }
        else
        {
          a_StopClient();
        }
      }
    }

    public void a_StartupHost()
    {
      SetPort();
      // Caps the session at two connections before the host starts.
      NetworkManager.singleton.maxConnections = 2;
        NetworkManager.singleton.StartHost();

    }

    public void a_StopHost()
    {
      NetworkManager.singleton.StopHost();
      NetworkManager.Shutdown();
    }

    public void a_JoinGame()
    {
      broadcastClient.Instance.startClient();
  }

    public void a_StopClient()
    {
        NetworkManager.singleton.StopClient();
        NetworkManager.Shutdown();
    }

    void SetPort()
    {
        NetworkManager.singleton.networkPort = 7787;
    }


}
