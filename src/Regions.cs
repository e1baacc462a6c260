using System.Collections;
using UnityEngine;
using UnityEngine.UI;

//This script is fully made for this exemple: You need to create an insatnce of PhotonNetwork under the connextion scene. I didn't find any other ways, do to www coupling		
// Link :https://doc.photonengine.com/en-us/pun/current/connection-and-authentication/connection-procedures; if you want more information
public class Regions : Photon.MonoBehaviour {

  public GameObject ButtonBack;
  public Button BtnBattle;
  public GameObject SearchForAGame;

  public CloudRegionCode regionConnect;

  public Text text;

  public string Version = "1.0a";//Version of the game	

  void Start () {
    PhotonNetwork.autoJoinLobby = false;
    text.text = "";
    StartCoroutine (ChangeRegionDelayed ());
  }

  IEnumerator ChangeRegionDelayed () {
    yield return new WaitForSeconds (1f);
    ChangeRegion (0);
  }

  /// <summary>
  /// Codes 0 to 7 map to fixed regions. Any other value connects nowhere, but the search UI is
  /// still enabled.
  /// </summary>
  public void ChangeRegion (int regionCode) {

    if (regionCode == 0) { //EU as default
      PhotonNetwork.ConnectToRegion (CloudRegionCode.eu, Version);
      // The label is set as soon as the request is made, before the connection is confirmed.
      text.text = "Connected to Region : EU";//It allows you to see to which region you are connected to make sure it worked	
      regionConnect = CloudRegionCode.eu;
    } else if (regionCode == 1) {
      PhotonNetwork.ConnectToRegion (CloudRegionCode.us, Version);
      text.text = "Connected to Region : US";
      regionConnect = CloudRegionCode.us;
    } else if (regionCode == 2) {
      PhotonNetwork.ConnectToRegion (CloudRegionCode.asia, Version);
      text.text = "Connected to Region : ASIA";
      regionConnect = CloudRegionCode.asia;
    } else if (regionCode == 3) {
      PhotonNetwork.ConnectToRegion (CloudRegionCode.jp, Version);
      text.text = "Connected to Region : JP";
      regionConnect = CloudRegionCode.jp;
    } else if (regionCode == 4) {
      PhotonNetwork.ConnectToRegion (CloudRegionCode.au, Version);
      text.text = "Connected to Region : AU";
      regionConnect = CloudRegionCode.au;
    } else if (regionCode == 5) {
      PhotonNetwork.ConnectToRegion (CloudRegionCode.usw, Version);
      text.text = "Connected to Region : USW";
      regionConnect = CloudRegionCode.usw;
    } else if (regionCode == 6) {
      PhotonNetwork.ConnectToRegion (CloudRegionCode.sa, Version);
      text.text = "Connected to Region : SA";
      regionConnect = CloudRegionCode.sa;
    } else if (regionCode == 7) {
      PhotonNetwork.ConnectToRegion (CloudRegionCode.kr, Version);
      text.text = "Connected to Region : KR";
      regionConnect = CloudRegionCode.kr;
    }

    // Activate button
    SearchForAGame.SetActive (true);
    BtnBattle.interactable = true;
    gameObject.SetActive (false);
    ButtonBack.SetActive (false);
  }

  public virtual void OnConnectedToMaster()
  {
    Debug.Log("OnConnectedToMaster() was called by PUN. Now this client is connected and could join a room. Calling: PhotonNetwork.JoinRandomRoom();");
  }


}
