/*
 * Tears down the networked session and then returns to the local game scene. Start removes the
 * custom network manager object, closes the first open connection if there is one, and shuts down
 * the networking manager. It then starts a coroutine that waits two seconds, destroys the
 * broadcaster object and loads localMultiGame.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


  public class Interlude : NetworkBehaviour
  {
      // Use this for initialization
      void Start()
      {
        GameObject netmngr = GameObject.Find("Network Manager custom");
        if (netmngr != null)
        {
            Destroy(netmngr);
        }

        if (Network.connections.Length > 0) {
        Debug.Log("Disconnecting: " + Network.connections[0].ipAddress + ":" + Network.connections[0].port);
        Network.CloseConnection(Network.connections[0], true);
        }

        NetworkManager.Shutdown();
        StartCoroutine(waitAndGo());
      }

      IEnumerator waitAndGo()
      {

        yield return new WaitForSeconds(2.0f);
        GameObject broadcastClient = GameObject.Find("ClientBroadcaster");
        if (broadcastClient != null)
        {
            Destroy(broadcastClient);
        }

        SceneManager.LoadScene("localMultiGame");
      }

      void UNetVersion()
      {
      }

      /// <summary>
      /// Returning false reports that nothing was written, so this behaviour adds no state to
      /// network updates.
      /// </summary>
      public override bool OnSerialize(NetworkWriter writer, bool forceAll)
      {
          return false;
      }

      public override void OnDeserialize(NetworkReader reader, bool initialState)
      {
      }

}
