/*
 * Loads the "prematch" scene, then leaves the Photon room and disconnects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReturnMainScene : MonoBehaviour {

  public void BackMain() {
    SceneManager.LoadScene ("prematch");
    PhotonNetwork.LeaveRoom (true);
    PhotonNetwork.Disconnect ();
  }

}
