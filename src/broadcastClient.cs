/*
 * Joins a LAN game found by discovery: each broadcast from a new address retargets the
 * NetworkManager, and a coroutine starts its client once discovery's hostId is non-negative,
 * polling every second.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;

public class broadcastClient : NetworkDiscovery {

    public static broadcastClient Instance { get; private set; }
    // Use this for initialization
    void Awake()
    {
        if (Instance == null) Instance = this;  // Ok because Instance can be null
        else
        {
            DestroyImmediate(Instance.gameObject);  // Destroy gameObject because Instance already exists
            Instance = this;
        }
    }


    public void startClient(){
		Initialize();
		StartAsClient ();
	}



	public override void OnReceivedBroadcast(string fromAddress, string data)
	{
		// Comparing the address stops repeated broadcasts from one host from starting more
		// clients.
		if(NetworkManager.singleton!=null && NetworkManager.singleton.networkAddress != fromAddress)
		{
			
			NetworkManager.singleton.networkAddress = fromAddress;

			StartCoroutine(netClient());
			
		}

	}

	IEnumerator netClient()
	{
		while (hostId < 0)
		{
			yield return new WaitForSeconds(1);
		}

		NetworkManager.singleton.StartClient ();
	}
}
