using UnityEngine;

/// <summary>
/// Singleton wrapper over the Photon calls. A new instance replaces and destroys the old one.
/// </summary>
public class extPhoton : Photon.MonoBehaviour {

  public static extPhoton Instance { get; private set; }

  void Awake () {
    //if there is no instance of this class already
    if (Instance == null) {
      //then this one is the one
      Instance = this;
    } else {
      //otherwise destroy the class and clear any references to it even from child classes
      DestroyImmediate(Instance.gameObject);
      Instance = this;
    }
  }

  public bool isMasterClient () {
    if (PhotonNetwork.player.IsMasterClient) {
      return true;
    }
    return false;
  }

  /// <summary>
  /// Leaves the room and then drops the whole Photon connection.
  /// </summary>
  public void LeaveRoom() {
    PhotonNetwork.LeaveRoom(true);
    PhotonNetwork.Disconnect();
  }
}
