/*
 * Runs the accept-a-match screen of a Photon room. The master client counts a timer down, fills
 * the progress bar and sends the fill ratio to every client each frame. A player who accepts or
 * refuses sends an RPC to the master, which rebroadcasts AcceptAll or RefusMasterAll so that every
 * client marks a slot image. NbrJoin and NbrJoinMax are streamed from the view's owner and copied
 * into the local fields on the other clients. Once NbrJoin equals NbrJoinMax, every client loads
 * the game scene. A refusal or a timeout resets the screen after 2 seconds and leaves the room.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class JoinBattle : Photon.MonoBehaviour
{
  public float temps = 45f;

  float tempsTot;
  public int NbrJoin = 0;
  public int NbrJoinMax = 0;
  public int RealNbrJoinMax =0;
  public int RealNbrJoin =0;

  public bool EnCours = true;
  public bool AutoJoin = true;

  public Sprite[] joinImg;
  public GameObject SearchForAGame;

  public GameObject BtnAccept;
  public GameObject BtnRefus;
  public GameObject ProgressBar;
  public Image[] img;

  
  int LoadLevelCount = 0;
  bool canLoad = true;

  AudioSource SFxAudioSource;
  public string SoundMuteState;

  [Header ("simpleLoad")]
  public GameObject SmScLd;
  SimpleSceneLoad loadScript;


  void Awake(){
   
    SoundMuteState = PlayerPrefs.GetString("setsound", "on");    
    SFxAudioSource = GetComponent<AudioSource>();  
    // A stored "mainSFx" of 0 mutes the effects outright. Otherwise, "setsound" set to "off" flips
    // the current mute flag instead of setting it, so the result depends on the AudioSource's
    // starting mute state.
    if (PlayerPrefs.GetInt ("mainSFx", 0) == 0) {
      MainMuteSFx ();
    } else {
      if(SoundMuteState == "off")
        SFxAudioSource.mute = !SFxAudioSource.mute;
    }
  }

  public void MainMuteSFx(){
    SFxAudioSource.mute = true;
  }

  void Start () {
    tempsTot = temps;
    SmScLd.SetActive (true);
    loadScript = SmScLd.GetComponent<SimpleSceneLoad> ();
    // With AutoJoin set, the accept button is hidden and accBatA runs AcceptBattle by itself one
    // second later.
    if (AutoJoin) {
      BtnAccept.SetActive (false);
      StartCoroutine (accBatA ());
    }
  }
    
  IEnumerator accBatA() {
    yield return new WaitForSeconds (1f);
    acceptBatlleAuto ();
  }

  void acceptBatlleAuto() {
    AcceptBattle ();
  }


  void Update () {
    // si je suis connecte
    if (PhotonNetwork.inRoom) {
      // si je suis le master client et que la recherche est en cours
      if (PhotonNetwork.isMasterClient && EnCours) {
        // je lance mon timer puis je le notifie aux autres
        temps -= Time.deltaTime;
        // The two factors of 100 cancel, leaving temps / tempsTot. With tempsTot at 45 and 9 s
        // elapsed, temps is 36 and the bar is 0.8 full; it reaches 0 at the timeout.
        float totalprogress = 100f * temps / tempsTot / 100f;
        ProgressBar.GetComponent<Image> ().fillAmount = totalprogress;
        // This is sent to all clients every frame, and sendProgress ignores it on the master,
        // which has already set its own bar.
        photonView.RPC ("sendProgress", PhotonTargets.All, totalprogress);
        // Quand j'ai ecoule le temps maxi, je previens tout le monde que j'annule
        if (temps < 0) {
          photonView.RPC ("TimeOutMaster", PhotonTargets.All);
        }
        
        // si je suis le master client et que je recois toutes les acceptations
        if (NbrJoin == NbrJoinMax) {
          // je notifie a mes players que tout le monde est la
          photonView.RPC ("LoadSceneAll",PhotonTargets.All);
        }          
      }
      // je met a jour les valeurs du master sur les autres
      if (!photonView.isMine) {
        // The Real fields are written only when OnPhotonSerializeView reads, so this copies the
        // last streamed counts.
        NbrJoin = RealNbrJoin;
        NbrJoinMax = RealNbrJoinMax;
      }
    }
  }


  [PunRPC]
  public void sendProgress(float totalprogress)
  {   
    if (!PhotonNetwork.isMasterClient) {      
      ProgressBar.GetComponent<Image> ().fillAmount = totalprogress;
    }
  }


  public void CloseAccept()
  {
    BtnRefus.SetActive (false);
    photonView.RPC ("RefusMaster",PhotonTargets.MasterClient);
  }

  public void AcceptBattle()
  {
    BtnAccept.GetComponent<Button>().interactable = false;
    BtnRefus.SetActive(false);
    photonView.RPC("AcceptMaster",PhotonTargets.MasterClient);
  }
    

  [PunRPC]
  public void RefusMaster() {
    if (PhotonNetwork.isMasterClient) {
      EnCours = false;
      photonView.RPC ("RefusMasterAll",PhotonTargets.All);
    }
  }

  [PunRPC]
  public void AcceptMaster() {
    if (PhotonNetwork.isMasterClient) {
      photonView.RPC ("AcceptAll",PhotonTargets.All);
    }
  }

  [PunRPC]
  public void RefusMasterAll(){
    // NbrJoin points at the next free slot, so the refusal sprite joinImg[2] lands right after the
    // slots already marked with joinImg[1]. joinImg[0] is the reset state.
    img [NbrJoin].sprite = joinImg [2];
    BtnRefus.SetActive (false);
    BtnAccept.SetActive (false);


    StartCoroutine ("finishPrepareBattle");
  }

  [PunRPC]
  public void AcceptAll() {
    img [NbrJoin].sprite = joinImg [1];
    // This runs on every client. After two accepts, slots 0 and 1 show joinImg[1] and NbrJoin is
    // 2, which the master compares with NbrJoinMax in Update.
    NbrJoin++;
  }
    
  [PunRPC]
  public void TimeOutMaster()
  {
    if (PhotonNetwork.isMasterClient) {
      EnCours = false;
      photonView.RPC ("TimeOutMasterAll",PhotonTargets.All);
    }
  }

  [PunRPC]
  public void TimeOutMasterAll() {
    for (int i = 0; i < img.Length; i++) {
      img [i].sprite = joinImg [2];
    }
    BtnRefus.SetActive (false);
    BtnAccept.SetActive(false);
    StartCoroutine ("finishPrepareBattle");
  }

  [PunRPC]
  public void LoadSceneAll() {
    StartCoroutine ("LoadLevel");
  }


  // Clients receive information
  void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
  {
    if (stream.isWriting){
      stream.SendNext(NbrJoin);
      stream.SendNext(NbrJoinMax);
    }else{
      RealNbrJoin = (int)stream.ReceiveNext();
      // The read order must match the two SendNext calls above.
      RealNbrJoinMax = (int)stream.ReceiveNext();
    }
  }


  IEnumerator finishPrepareBattle() {
    yield return new WaitForSeconds (2f);
    StopCoroutine ("finishPrepareBattle");
    // on réactive nos ui
    for (int i = 0; i < img.Length; i++) {
      img [i].sprite = joinImg [0];
    }
    NbrJoin = 0;
    // Later searches use 20 s whatever temps started at, and tempsTot is reset with it so that the
    // bar restarts at 1.
    temps = 20;
    tempsTot = temps;
    EnCours = true;
    BtnAccept.SetActive (true);
    BtnAccept.GetComponent<Button>().interactable = true;
    BtnRefus.SetActive (true);
    gameObject.SetActive (false);
    matchmacking.m_Instance.Roomisfull = false;
    matchmacking.m_Instance.Roomcreate = false;
    PhotonNetwork.LeaveRoom (true);
    SearchForAGame.SetActive (true);
  }
   

  // on load la scene
  IEnumerator LoadLevel() {
    // LoadLevelCount is raised once LoadScene has been called, and any coroutine that starts after
    // that goes straight to the stop.
    if (LoadLevelCount < 1) {
      yield return new WaitForSeconds (0.5f);
      LoadScene ("onlineMultiGame");    
      LoadLevelCount++;
    }
    StopCoroutine ("LoadLevel");
  }
    
  public void LoadScene(string scene){
    if (canLoad) {
      // loadScript normally comes from Start. If it is still null, the SimpleSceneLoad component
      // is looked up on the object with that tag.
      if (loadScript == null) {
        loadScript = GameObject.FindGameObjectWithTag ("SimpleSceneLoad").GetComponent<SimpleSceneLoad> ();
      }
      loadScript.LoadLevelForPhoton (scene);
    }
  }
}
